/*
 * Handles a level-select button. On click it takes the level number from the last character of the
 * object's name and checks that level's "levelUnlocked" pref. It then loads the scene either
 * directly or through the UI manager's async loader, chosen by the "UnityPro" pref.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    private UIManager managerUI;
    private LaunchController launchController;
    public string LevelToLoad;
    // Use this for initialization
    public float offsetx;
    public float offsety;
    public GUIStyle LevelStyle;
    Vector3 offset;
    Vector3 pos;
    int UnityProInt;
    bool UnityPro;
    void Start()
    {
        launchController = Locator.Get<LaunchController>();
        managerUI = Locator.Get<UIManager>();

        // A stored value other than 0 or 1 leaves UnityPro at its default of false.
        if (PlayerPrefs.GetInt("UnityPro") == 1)
        {
            UnityPro = true;
        }
        if (PlayerPrefs.GetInt("UnityPro") == 0)
        {
            UnityPro = false;
        }

        // These values replace whatever the Inspector held.
        offsetx = -0.7f;
        offsety = -0.4f;
        if (string.IsNullOrEmpty(LevelToLoad))
        {
            LevelToLoad = this.gameObject.transform.name;
        }
        LevelStyle.fontSize = Screen.width / 10;
        LevelStyle.font = (Font)Resources.Load("Minecrafter");
        LevelStyle.font = (Font)Resources.Load("Minecrafter");
        LevelStyle.normal.textColor = Color.white;
    }

    void OnMouseDown()
    {
        if (!launchController) return;

        char lastCharacter = this.gameObject.transform.name[this.gameObject.transform.name.Length - 1];
        // A name ending in '3' with MenuIndex 1 checks "levelUnlocked5". A name ending in '1' is
        // always allowed, and a non-digit last character makes int.Parse throw.
        int checkUnlocked = int.Parse(lastCharacter.ToString()) + (SceneManagement.MenuIndex + 1);
        if (PlayerPrefs.GetInt("levelUnlocked" + checkUnlocked.ToString()) == 1 || lastCharacter == '1')
        {
            if (!UnityPro)
            {
                SceneManagement.Load(LevelToLoad);
            }
            if (UnityPro)
            {
                managerUI.Loader.LoadAsync(LevelToLoad);
            }
        }
    }
}
