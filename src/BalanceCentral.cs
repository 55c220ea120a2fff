using MiniJSON2;

using System.IO;

using System.Collections.Generic;

using System;

using UnityEngine;
using UnityEngine.SceneManagement;

//Sigleton to manage a json that stores the balance values every level in the game.

public class BalanceCentral : MonoBehaviour
{

    //The balance central singleton to use
    public static BalanceCentral instance;

    [SerializeField]
    private string dynamicBalanceURL;   //Url for dynamic balance settings
    public string DynamicBalanceURL {
        get {
            return dynamicBalanceURL;
        }
    }

    public static string BalanceHost = "http://balance-host.example/";   //Server of the dynamic balance settings

    private const string balanceSettingsFileName = "DynamicBalanceSettings";

    private string jsonToRead;

    private string dataPath;


    [Header ("Others")]
    [SerializeField]
    private int others_invulnerabilityDuration;

    [Header ("Level 1")]
    [SerializeField]
    private float level1_numberOfClips;
    [SerializeField]
    private float level1_ammoDrops;
    [SerializeField]
    private float level1_aiDamage;
    [SerializeField]
    private float level1_aiHealthPoints;
    [SerializeField]
    private float level1_healthPacks;
    [SerializeField]
    private float level1_playerSpeed;

    [Header ("Level 2")]
    [SerializeField]
    private float level2_numberOfClips;
    [SerializeField]
    private float level2_ammoDrops;
    [SerializeField]
    private float level2_aiDamage;
    [SerializeField]
    private float level2_aiHealthPoints;
    [SerializeField]
    private float level2_healthPacks;
    [SerializeField]
    private float level2_playerSpeed;

    [Header ("Level 3")]
    [SerializeField]
    private float level3_numberOfClips;
    [SerializeField]
    private float level3_ammoDrops;
    [SerializeField]
    private float level3_aiDamage;
    [SerializeField]
    private float level3_aiHealthPoints;
    [SerializeField]
    private float level3_healthPacks;
    [SerializeField]
    private float level3_playerSpeed;

    [Header ("Level 4")]
    [SerializeField]
    private float level4_numberOfClips;
    [SerializeField]
    private float level4_ammoDrops;
    [SerializeField]
    private float level4_aiDamage;
    [SerializeField]
    private float level4_aiHealthPoints;
    [SerializeField]
    private float level4_healthPacks;
    [SerializeField]
    private float level4_playerSpeed;

    [Header ("Level 5")]
    [SerializeField]
    private float level5_numberOfClips;
    [SerializeField]
    private float level5_ammoDrops;
    [SerializeField]
    private float level5_aiDamage;
    [SerializeField]
    private float level5_aiHealthPoints;
    [SerializeField]
    private float level5_healthPacks;
    [SerializeField]
    private float level5_playerSpeed;

    [Header ("Level 6")]
    [SerializeField]
    private float level6_numberOfClips;
    [SerializeField]
    private float level6_ammoDrops;
    [SerializeField]
    private float level6_aiDamage;
    [SerializeField]
    private float level6_aiHealthPoints;
    [SerializeField]
    private float level6_healthPacks;
    [SerializeField]
    private float level6_playerSpeed;



    private void Awake()
    {
        //Singleton initialization, in case this is the first time on the game
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }


        string date = System.DateTime.Now.ToString();

        string result = date.Replace("/", string.Empty).Replace(":", string.Empty).Replace(" ", string.Empty).Replace("PM", string.Empty);

        dynamicBalanceURL = string.Format(BalanceHost + "DynamicVariables/{0}/balance-settings.json?q={1}", bundleId, result);
    }



    private void Start()
    {
        DontDestroyOnLoad(gameObject);


        dataPath = Application.persistentDataPath + "/" + balanceSettingsFileName + ".json";

    }


    public static string bundleId
    {
        get
        {
#if UNITY_5_6_OR_NEWER
            return Application.identifier;
#else
        return Application.bundleIdentifier;
#endif
        }
    }



    public void UseNewSettings(string jsonText)
    {
        jsonToRead = jsonText;

        File.WriteAllText(dataPath, jsonText);

        ParseJson();
    }


    public void UseCurrentSettings()
    {

        if (File.Exists(dataPath))
        {
            jsonToRead = File.ReadAllText(dataPath);
        }
        else
        {
            var textAsset = Resources.Load<TextAsset>(balanceSettingsFileName);

            jsonToRead = textAsset.text;
        }


        ParseJson();

    }


    private void ParseJson()
    {

        var dict = Json.Deserialize(jsonToRead) as Dictionary<string, object>;

        foreach (var item in dict)
        {
            

            switch (item.Key.ToUpper())
            {

                case "OTHERS_INVULNERABILITYDURATION":
                    others_invulnerabilityDuration = int.Parse(item.Value.ToString());
                    break;
                case "LEVEL1_NUMBEROFCLIPS":
                    level1_numberOfClips = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL1_AMMODROPS":
                    level1_ammoDrops = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL1_AIDAMAGE":
                    level1_aiDamage = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL1_AIHEALTHPOINTS":
                    level1_aiHealthPoints = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL1_HEALTHPACKS":
                    level1_healthPacks = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL1_PLAYERSPEED":
                    level1_playerSpeed = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL2_NUMBEROFCLIPS":
                    level2_numberOfClips = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL2_AMMODROPS":
                    level2_ammoDrops = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL2_AIDAMAGE":
                    level2_aiDamage = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL2_AIHEALTHPOINTS":
                    level2_aiHealthPoints = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL2_HEALTHPACKS":
                    level2_healthPacks = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL2_PLAYERSPEED":
                    level2_playerSpeed = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL3_NUMBEROFCLIPS":
                    level3_numberOfClips = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL3_AMMODROPS":
                    level3_ammoDrops = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL3_AIDAMAGE":
                    level3_aiDamage = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL3_AIHEALTHPOINTS":
                    level3_aiHealthPoints = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL3_HEALTHPACKS":
                    level3_healthPacks = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL3_PLAYERSPEED":
                    level3_playerSpeed = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL4_NUMBEROFCLIPS":
                    level4_numberOfClips = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL4_AMMODROPS":
                    level4_ammoDrops = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL4_AIDAMAGE":
                    level4_aiDamage = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL4_AIHEALTHPOINTS":
                    level4_aiHealthPoints = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL4_HEALTHPACKS":
                    level4_healthPacks = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL4_PLAYERSPEED":
                    level4_playerSpeed = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL5_NUMBEROFCLIPS":
                    level5_numberOfClips = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL5_AMMODROPS":
                    level5_ammoDrops = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL5_AIDAMAGE":
                    level5_aiDamage = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL5_AIHEALTHPOINTS":
                    level5_aiHealthPoints = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL5_HEALTHPACKS":
                    level5_healthPacks = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL5_PLAYERSPEED":
                    level5_playerSpeed = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL6_NUMBEROFCLIPS":
                    level6_numberOfClips = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL6_AMMODROPS":
                    level6_ammoDrops = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL6_AIDAMAGE":
                    level6_aiDamage = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL6_AIHEALTHPOINTS":
                    level6_aiHealthPoints = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL6_HEALTHPACKS":
                    level6_healthPacks = float.Parse(item.Value.ToString());
                    break;
                case "LEVEL6_PLAYERSPEED":
                    level6_playerSpeed = float.Parse(item.Value.ToString());
                    break;

            }



        }
    }



    public int GetInvulnerabilityDuration()
    {
        return others_invulnerabilityDuration;
    }

    public float GetNumberOfClips()
    {
        
        Scene currentScene = SceneManager.GetActiveScene();

        switch (currentScene.name)
        {
            case "Level1":
              return level1_numberOfClips;
            case "Level2":
                return level2_numberOfClips;
            case "Level3":
                return level3_numberOfClips;
            case "Level4":
                return level4_numberOfClips;
            case "Level5":
                return level5_numberOfClips;
            case "Level6":
                return level6_numberOfClips;
            default:
                break;
        }

        return 0;

    }

    public float GetAmmoDrops()
    {
        Scene currentScene = SceneManager.GetActiveScene();

        switch (currentScene.name)
        {
            case "Level1":
                return level1_ammoDrops;
            case "Level2":
                return level2_ammoDrops;
            case "Level3":
                return level3_ammoDrops;
            case "Level4":
                return level4_ammoDrops;
            case "Level5":
                return level5_ammoDrops;
            case "Level6":
                return level6_ammoDrops;
            default:
                break;
        }

        return 0;
    }

    public float GetAIDamage()
    {
        Scene currentScene = SceneManager.GetActiveScene();

        switch (currentScene.name)
        {
            case "Level1":
                return level1_aiDamage;
            case "Level2":
                return level2_aiDamage;
            case "Level3":
                return level3_aiDamage;
            case "Level4":
                return level4_aiDamage;
            case "Level5":
                return level5_aiDamage;
            case "Level6":
                return level6_aiDamage;
            default:
                break;
        }

        return 0;
    }

    public float GetAIHealthPoints()
    {
        Scene currentScene = SceneManager.GetActiveScene();

        switch (currentScene.name)
        {
            case "Level1":
                return level1_aiHealthPoints;
            case "Level2":
                return level2_aiHealthPoints;
            case "Level3":
                return level3_aiHealthPoints;
            case "Level4":
                return level4_aiHealthPoints;
            case "Level5":
                return level5_aiHealthPoints;
            case "Level6":
                return level6_aiHealthPoints;
            default:
                break;
        }

        return 0;
    }

    public float GetHealthPacks()
    {
        Scene currentScene = SceneManager.GetActiveScene();

        switch (currentScene.name)
        {
            case "Level1":
                return level1_healthPacks;
            case "Level2":
                return level2_healthPacks;
            case "Level3":
                return level3_healthPacks;
            case "Level4":
                return level4_healthPacks;
            case "Level5":
                return level5_healthPacks;
            case "Level6":
                return level6_healthPacks;
            default:
                break;
        }

        return 0;
    }

    public float GetPlayerSpeed()
    {
        Scene currentScene = SceneManager.GetActiveScene();

        switch (currentScene.name)
        {
            case "Level1":
                return level1_playerSpeed;
            case "Level2":
                return level2_playerSpeed;
            case "Level3":
                return level3_playerSpeed;
            case "Level4":
                return level4_playerSpeed;
            case "Level5":
                return level5_playerSpeed;
            case "Level6":
                return level6_playerSpeed;
            default:
                break;
        }

        return 0;
    }
}
