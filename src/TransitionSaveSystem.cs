/*
 * Connects the game to an Android save provider reached through the Java bridge, keyed by the
 * app's identifier. One instance survives scene loads as a static singleton; Start fetches the
 * current activity, then registers the game with InsertGame. Every provider call follows the same
 * steps: take the provider from its static instance method, hand it the stored activity with
 * setContext, then call the named method with the identifier as the first argument. Results are
 * only logged, except in SaveFinishedGame, which records the outcome in PlayerPrefs, and GetGame,
 * which returns the provider's string.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class TransitionSaveSystem : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Start; any later copy destroys its own object.
    /// </summary>
    public static TransitionSaveSystem instance;

    /// <summary>
    /// Reassigned from the provider's static instance before every call rather than reused.
    /// </summary>
    AndroidJavaObject transitionProvider;
    /// <summary>
    /// The current Android activity, passed to the provider's setContext on every call; it stays
    /// null until Start fetches it.
    /// </summary>
    AndroidJavaObject activityContext = null;
    private bool gameSaved;
    public bool level6Finished;
    private void Start()
    {
       

        if(instance == null)
        {
            instance = this;
            // Keeps this object alive across scene loads, so the singleton and its activity
            // reference persist.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        if (transitionProvider == null)
        {
            using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = classPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        // Runs after the activity is fetched, because InsertGame hands the activity to setContext.
        InsertGame();
    }

    public void InsertGame()
    {
        // This is passed as the whole argument list: a string[] is already an object[], so each
        // element becomes one Java argument, here just the app identifier.
        string[] parametro = { Application.identifier };
        gameSaved = false;
        Debug.Log("INSERTING GAME?");
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if (classPlayer != null)
            {
                Debug.Log("SAVING");
                transitionProvider =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                transitionProvider.Call("setContext", activityContext);
                gameSaved = transitionProvider.Call<bool>("InsertGame", parametro);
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
        // This local has the same name as the field, and its value only decides whether the
        // failure is logged.
        bool level6Finished = false;
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if (classPlayer != null)
            {
                transitionProvider =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                transitionProvider.Call("setContext", activityContext);
                level6Finished = transitionProvider.Call<bool>("Level6Finished", parametro);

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
                transitionProvider =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                transitionProvider.Call("setContext", activityContext);
                gameSaved = transitionProvider.Call<string>("GetGame", parametro);

            }
        }

    return gameSaved;
    }

    public void SaveFinishedGame(int earnedCoins, int earnedMedals, string earnedChest)
    {
        // Coins and medals travel as decimal strings after the identifier, so 250 coins and 3
        // medals give {id, "250", "3", chest}.
        string[] parametro = { Application.identifier, earnedCoins.ToString(), earnedMedals.ToString(), earnedChest };
        bool gameSaved = false;
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if(classPlayer != null)
            {
                transitionProvider =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                transitionProvider.Call("setContext", activityContext);
                gameSaved = transitionProvider.Call<bool>("SaveFinishedGame", parametro);

            }
        }
        // The flag is written either way, so a failed save overwrites a 1 left by an earlier call
        // with 0.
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
        // Loads by name, so the Cinematic scene must be in the build settings.
        SceneManager.LoadScene("Cinematic");
    }
    public void SaveData()
    {
        string[] parametro = { Application.identifier};
        bool gameInserted = false;
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if (classPlayer != null)
            {
                transitionProvider =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                transitionProvider.Call("setContext", activityContext);
                // Makes the same InsertGame call as Start, but the result is only logged and is
                // not kept in gameSaved.
                gameInserted = transitionProvider.Call<bool>("InsertGame", parametro);
                
            }
        }
        Debug.Log("SAVED GAME " + gameInserted);
    }

    public void PrintData()
    {
        string[] parametro = { Application.identifier};
        string gameInfo = string.Empty;
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if (classPlayer != null)
            {
                transitionProvider =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                transitionProvider.Call("setContext", activityContext);
                gameInfo = transitionProvider.Call<string>("GetGame", parametro);
               
            }
        }
        Debug.Log("INFO " + gameInfo);
    }

    public void UpdateData()
    {
        // Sends a fixed coin amount of 5000 with the identifier to the provider's FinishGame.
        string[] parametro = { Application.identifier, "5000" };
        bool gameFinished = false;
        using (AndroidJavaClass classPlayer = new AndroidJavaClass("com.renvonix.transition.TransitionProvider"))
        {
            if (classPlayer != null)
            {
                transitionProvider =
           classPlayer.CallStatic<AndroidJavaObject>("instance");
                transitionProvider.Call("setContext", activityContext);
                gameFinished = transitionProvider.Call<bool>("FinishGame", parametro);
            }
        }
        Debug.Log("UPDATED GAME " + gameFinished);
    }

}
