using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class TransitionSaveSystem : MonoBehaviour
{
    public static TransitionSaveSystem instance;

    AndroidJavaObject preferencesExample;
    AndroidJavaObject activityContext = null;
    private bool gameSaved;
    public bool level6Finished;
    private void Start()
    {
       

        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        if (preferencesExample == null)
        {
            using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = classPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        InsertGame();
    }

    public void InsertGame()
    {
        string[] parametro = { Application.identifier };
        gameSaved = false;
        Debug.Log("INSERTING GAME?");
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if (classPlayer != null)
            {
                Debug.Log("SAVING");
                preferencesExample =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                preferencesExample.Call("setContext", activityContext);
                gameSaved = preferencesExample.Call<bool>("InsertGame", parametro);
            }
        }

        if (!gameSaved)
        {
            Debug.Log("There was a problem when saving the game");
        }

    }

    public void Level6Finished()
    {
        string[] parametro = { Application.identifier };
        bool level6Finished = false;
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if (classPlayer != null)
            {
                preferencesExample =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                preferencesExample.Call("setContext", activityContext);
                level6Finished = preferencesExample.Call<bool>("Level6Finished", parametro);

            }
        }
        if (!level6Finished)
        {
            Debug.Log("There was a problem when saving the game");
        }
    }

    public string GetGame()
    {
        string[] parametro = { Application.identifier };
        string gameSaved = string.Empty;
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if (classPlayer != null)
            {
                preferencesExample =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                preferencesExample.Call("setContext", activityContext);
                gameSaved = preferencesExample.Call<string>("GetGame", parametro);

            }
        }

    return gameSaved;
    }

    public void SaveFinishedGame(int earnedCoins, int earnedMedals, string earnedChest)
    {
        string[] parametro = { Application.identifier, earnedCoins.ToString(), earnedMedals.ToString(), earnedChest };
        bool gameSaved = false;
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if(classPlayer != null)
            {
                preferencesExample =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                preferencesExample.Call("setContext", activityContext);
                gameSaved = preferencesExample.Call<bool>("SaveFinishedGame", parametro);

            }
        }
        if(gameSaved)
        {
            PlayerPrefs.SetInt("TransitionFinished",1);
        }
        else
        {
            PlayerPrefs.SetInt("TransitionFinished", 0);
        }
        Debug.Log("SAVED GAME " + gameSaved);
    }

    public void LoadScene()
    {
        SceneManager.LoadScene("Cinematic");
    }
    public void SaveData()
    {
        string[] parametro = { Application.identifier};
        bool level6_finished = false;
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if (classPlayer != null)
            {
                preferencesExample =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                preferencesExample.Call("setContext", activityContext);
                level6_finished = preferencesExample.Call<bool>("InsertGame", parametro);
                
            }
        }
        Debug.Log("SAVED GAME " + level6_finished);
    }

    public void PrintData()
    {
        string[] parametro = { Application.identifier};
        string level6_finished = string.Empty;
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if (classPlayer != null)
            {
                preferencesExample =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                preferencesExample.Call("setContext", activityContext);
                level6_finished = preferencesExample.Call<string>("GetGame", parametro);
               
            }
        }
        Debug.Log("INFO " + level6_finished);
    }

    public void UpdateData()
    {
        string[] parametro = { Application.identifier, "5000" };
        bool level6_finished = false;
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if (classPlayer != null)
            {
                preferencesExample =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                preferencesExample.Call("setContext", activityContext);
                level6_finished = preferencesExample.Call<bool>("FinishGame", parametro);
            }
        }
        Debug.Log("UPDATED GAME " + level6_finished);
    }

}
