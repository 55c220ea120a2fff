using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

using System.Collections.Generic;



public class TutorialManager : MonoBehaviour
{
    public enum TutorialStage
    {
        Look = 0,
        Movement,
        Pickup,
        Shoot,
        Finished
    }

    //For deativating original gameplay objects.
    public GameObject[] OriginalDeactivate;

    public FPSPlayer player;
    public Stats[] enemies;

    public GameObject TutorialCanvas;
    public GameObject TutorialGun;
    public TextOrImageFader LookTutorial;
    public TextOrImageFader MovementTutorial;
    public GameObject[] GrabWeaponTutorial;
    public GameObject[] ShootTutorial;
    public Image EndTutorialObj;

    bool enter = true;
    TutorialStage stage = TutorialStage.Look;
    Vector3 originalrot;
    Vector3 originalpos;
    float fTimer = 0.0f;
    bool bSavedRotation = false;
    [HideInInspector]
    public bool finished = false;
    bool bPlayerMoved = false;

    //References
    UIManager UI;
    UIGamePlay gameplay;
    UIInformationManager infomngr;

    //Check if we skipped the tutorial if we didn't.
    bool skipped = false;

    void Awake()
    {
        //Add to locator.
        Locator.Add<TutorialManager>(this, true);
       
        //Replaced the English text of the tutorial with Chinese.
        TutorialCanvas.transform.Find("LookAround/Text").GetComponent<Text>().text = "观察四周";
        TutorialCanvas.transform.Find("MoveAround/Text").GetComponent<Text>().text = "点击并拖动屏幕来移动";
        TutorialCanvas.transform.Find("GrabWeapon/Text").GetComponent<Text>().text = "捡起武器";
        TutorialCanvas.transform.Find("Shoot/Text").GetComponent<Text>().text = "射杀敌人";
        TutorialCanvas.transform.Find("End/EndTextBg/CongratulationsText").GetComponent<Text>().text = "恭喜";
        TutorialCanvas.transform.Find("End/EndTextBg/YouCompletedText").GetComponent<Text>().text = "你完成了教程!";
    }

    void Start()
    {
        UI = Locator.Get<UIManager>();
        gameplay = Locator.Get<UIGamePlay>();
        player = Locator.Get<FPSPlayer>();
        infomngr = UIInformationManager.Instance;

        gameplay.cubePanel.SetActive(false);
        gameplay.pauseButtonGameObject.SetActive(false);
        gameplay.crosshairs.gameObject.SetActive(false);
        //Check if the player finished the tutorial and if he is either replaying or completing for the first time.
        finished = Data.FinishedTutorial();
        //Check the tutorial started, send analytics.
        
        if (!finished)
        {
            Analytics.CustomEvent("TutorialStarted", new Dictionary<string, object>());
        }
        else
        {
            Analytics.CustomEvent("ReplayingTutorial", new Dictionary<string, object>());
        }
        LookTutorial.gameObject.SetActive(true);

        for (int i = 0; i < OriginalDeactivate.Length; ++i)
            OriginalDeactivate[i].SetActive(false);
        gameplay.joystick.gameObject.SetActive(false);
        gameplay.firePanel.gameObject.SetActive(false);
        infomngr.m_LevelText.transform.parent.gameObject.SetActive(false);
        infomngr.m_EnemyText.transform.parent.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        if (gameplay)
        {
            gameplay.crosshairs.gameObject.SetActive(true);
            gameplay.cubePanel.SetActive(true);
        }

        for (int i = 0; i < OriginalDeactivate.Length; ++i)
            OriginalDeactivate[i].SetActive(true);

        ForceEndTutorial();
    }

    bool EnemiesDied()
    {
        for (int i = 0; i < enemies.Length; ++i)
        {
            if ((null != enemies[i]) && (enemies[i].Health > 0.0f))
            {
                return false;
            }
        }

        return true;
    }

    void Update()
    {
        //Deactivate the UI elements while loading the default level in the background.
        if (UI && UI.Loader)
        {
            if (UI.Loader.gameObject.activeSelf)
            {
                return;
            }
            else
            {
                gameplay.gameObject.SetActive(true);
                TutorialCanvas.SetActive(true);
                infomngr.SkipTutorialButton.SetActive(stage != TutorialStage.Finished);
            }
        }

        //Store the player's original rotation before the tutorial starts.
        fTimer = Mathf.Min(fTimer + Time.deltaTime, 3.5f);

        if (fTimer >= 2.0f && !bSavedRotation)
        {
            bSavedRotation = true;
            originalrot = player.transform.rotation.eulerAngles;
        }

        //Start the states.
        if (fTimer >= 3.0f || stage == TutorialStage.Finished)
        {
            StateMachine();
        }
    }

    void StateMachine()
    {
        switch (stage)
        {
            case TutorialStage.Look:
                State_Look();
                break;
            case TutorialStage.Movement:
                State_Move();
                break;
            case TutorialStage.Pickup:
                State_Pickup();
                break;
            case TutorialStage.Shoot:
                State_Shoot();
                break;
            case TutorialStage.Finished:
                State_Finished();
                break;
        }
    }

    void State_Look()
    {
        const float allowedrotchange = 10.0f;
        const float allowedrotchangeMinimal = 1.5f;
        Quaternion rot = player.transform.rotation;
        Vector3 currot = rot.eulerAngles;

        //If the player is looking around, enable the next tutorial.
        if ((Mathf.Abs(currot.y - originalrot.y) > allowedrotchange || Mathf.Abs(Camera.main.transform.rotation.eulerAngles.x - originalrot.x) > allowedrotchangeMinimal) && !LookTutorial.bFadingOut)
        {
            LookTutorial.FadeOut();
        }
        //Check if the fade is done to fade in the next one.
        else if (LookTutorial.bFadingOut && !LookTutorial.gameObject.activeSelf)
        {
            gameplay.joystick.gameObject.SetActive(true);
            gameplay.joystick.SetColor(Color.red);
            bPlayerMoved = false;
            MovementTutorial.gameObject.SetActive(true);//Fade in next tutorial picture.
            originalpos = player.transform.position;


            NextStage();
        }

        //To skip the move around tutorial.
        if (EnemiesDied())
        {
            EndTutorialObj.gameObject.SetActive(true);
            stage = TutorialStage.Finished;
        }
    }

    void State_Move()
    {
        //If the player isn't close to the origin, no need to check if they are.
        if (!bPlayerMoved && ((player.transform.position - originalpos).sqrMagnitude > 10.0f))
        {
            bPlayerMoved = true;
        }


        if (bPlayerMoved && !MovementTutorial.bFadingOut)
        {
            MovementTutorial.FadeOut();
        }
        else if (MovementTutorial.bFadingOut && !MovementTutorial.gameObject.activeSelf)
        {
            bPlayerMoved = false;
            gameplay.joystick.SetColor(Color.white);

            for (int i = 0; i < GrabWeaponTutorial.Length; ++i)
            {
                GrabWeaponTutorial[i].SetActive(true);
            }
            NextStage();
        }

        //To skip the move around tutorial.
        if (EnemiesDied())
        {
            EndTutorialObj.gameObject.SetActive(true);
            stage = TutorialStage.Finished;
        }
    }

    void State_Pickup()
    {
        if (player.WeaponBehaviorComponent.bulletsPerClip > 1)
        {
            for (int i = 0; i < GrabWeaponTutorial.Length; ++i)
            {
                if (GrabWeaponTutorial[i])
                {
                    GrabWeaponTutorial[i].SetActive(false);
                }
            }
            if (TutorialGun)
            {
                Destroy(TutorialGun);
            }

            gameplay.firePanel.gameObject.SetActive(true);
            gameplay.fireButtonImage.color = Color.red;

            for (int i = 0; i < ShootTutorial.Length; ++i)
            {
                if (ShootTutorial[i])
                {
                    ShootTutorial[i].SetActive(true);
                }
            }

            gameplay.crosshairs.gameObject.SetActive(true);

            NextStage();
        }

        //To skip the move around tutorial.
        if (EnemiesDied())
        {
            EndTutorialObj.gameObject.SetActive(true);
            stage = TutorialStage.Finished;
        }
    }

    void State_Shoot()
    {
        //If the player killed the enemy.
        if (EnemiesDied())
        {
            //Deactivate the shoot tutorial images.
            for (int i = 0; i < ShootTutorial.Length; ++i)
            {
                if (ShootTutorial[i])
                {
                    ShootTutorial[i].SetActive(false);
                }
            }

            fTimer = 0.0f;
            gameplay.fireButtonImage.color = Color.white;
            stage = TutorialStage.Finished;
        }
    }

    void State_Finished()
    {
        //Run this only on the first tick.
        if (enter)
        {
            //The skip tutorial button should be disabled.
            infomngr.SkipTutorialButton.SetActive(false);
            finished = true;
            Data.FinishedTutorial(true);
            //If we skipped, then we don't need to show the "end" tutorial buttons.
            if (!skipped)
            {
                EndTutorialObj.gameObject.SetActive(true);
            }
            enter = false;
        }
    }

    private void NextStage()
    {
        stage += 1;
        fTimer = 0.0f;
    }

    public void ForceEndTutorial()
    {
        if (gameplay)
        {
            gameplay.joystick.gameObject.SetActive(true);
            gameplay.joystick.SetColor(Color.white);
            gameplay.firePanel.SetActive(true);
            gameplay.fireButtonImage.color = Color.white;
            gameplay.pauseButtonGameObject.SetActive(true);
        }

        if (infomngr)
        {
            infomngr.m_LevelText.transform.parent.gameObject.SetActive(true);
            infomngr.m_EnemyText.transform.parent.gameObject.SetActive(true);
        }


        //We don't have to check if these are valid/not to make sure the tutorial actually finished.
        if (LookTutorial)
        {
            LookTutorial.gameObject.SetActive(false);
        }

        if (MovementTutorial)
        {
            MovementTutorial.gameObject.SetActive(false);
        }

        for (int i = 0; i < GrabWeaponTutorial.Length; ++i)
        {
            if (GrabWeaponTutorial[i])
            {
                GrabWeaponTutorial[i].SetActive(false);
            }
        }

        for (int i = 0; i < ShootTutorial.Length; ++i)
        {
            if (ShootTutorial[i])
            {
                ShootTutorial[i].SetActive(false);
            }
        }
        //We aren't doing the tutorial anymore.
        Data.ReplayingTutorial(true);
        //If the force by the man nager happened, then we just set the time to 4.
        fTimer = 4.0f;
        stage = TutorialStage.Finished;
    }

    //Called by the Ok button in the end tutorial canvas.
    public void FinishedTutorial()
    {
        //Tutorial finished!
        Analytics.CustomEvent("TutorialFinished", new Dictionary<string, object>());
        bool ReplayingTutorial = Data.ReplayingTutorial();//If it's the player's first time finishing the tutorial or second time replaying the tutorial.
        //Disabled the shoot tutorial objects, enable UI.
        ForceEndTutorial();
        //Reset the replaying tutorial variable so we know the next time the player opens the tutorial that we need to load the menu or level select.
        UIManager.LoadScene((!finished && ReplayingTutorial) ? "Menu" : "LevelSelect");
    }

    //Called by the UI or by the CameraControl to skip the whole tutorial.
    public void Skip()
    {
        Analytics.CustomEvent("TutorialSkipped", new Dictionary<string, object>());
        //We skipped the tutorial.
        skipped = true;
        bool ReplayingTutorial = Data.ReplayingTutorial();//If it's the player's first time finishing the tutorial or second time replaying the tutorial.
        //Disabled the shoot tutorial objects, enable UI.
        ForceEndTutorial();
        //Reset the replaying tutorial variable so we know the next time the player opens the tutorial that we need to load the menu or level select.
        UIManager.LoadScene((!finished && ReplayingTutorial) ? "Menu" : "LevelSelect");
    }

    //Called by the back button.
    public void SkipWithBackButton()
    {
        Analytics.CustomEvent("TutorialSkipped", new Dictionary<string, object>());
        //We skipped the tutorial.
        skipped = true;

        //When we hit back, we shouldn't go back since the actual gameplay isn't loaded.
        ForceEndTutorial();
    }
}
