/*
 * Shows a pre-level popup. Open records the current level index, fills the title, mission, reward
 * text and weapon sprite, then activates the object. On enable the play and close buttons are
 * subscribed and the stored difficulty is applied, and each difficulty button, wired once in
 * Start, calls SetMode with its own index. SetMode passes the mode to DynamicDifficultyManager,
 * selects the matching button and stores the mode through Data; Play loads the level's scene and
 * Close returns to LevelSelect.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIDifficultySelection : MonoBehaviour, IPopup
{
    [SerializeField]
    private Text title;
    [SerializeField]
    private Text content1;
    [SerializeField]
    private Text content2;
    [SerializeField]
    private Image imageWeapon;
    [SerializeField]
    private UIButton playButton;
    [SerializeField]
    private UIButton closeButton;

    [SerializeField]
    private UIDifficultyButton[] difficultyButton;
    /// <summary>
    /// Zero-based, shown and loaded as level + 1, and kept from the last Open call.
    /// </summary>
    private int level;
    [SerializeField][HideInInspector]
    private UIWeaponReward weaponReward;

    private DynamicDifficultyManager manager;

    public UIWeaponReward WeaponReward
    {
        get
        {
            return weaponReward;
        }
    }

    private void Start()
    {
        SetDifficultyButtons();
    }

    private void OnEnable()
    {
        // Subscribed here and removed in OnDisable so handlers do not stack across reopenings.
        playButton.up += Play;
        closeButton.up += Close;

        SetMode(Data.DifficultySelected());

        BackButton.AddPopup(this);
    }

    private void OnDisable()
    {
        playButton.up -= Play;
        closeButton.up -= Close;

        BackButton.RemovePopup(this);
    }

    public void RemovePopup()
    {
        Close();
    }

    private void Close()
    {
        this.gameObject.SetActive(false);

		UIManager.LoadScene("LevelSelect");
    }

    public void SetMode(int mode)
    {
        if (!manager)
        {
            manager = Locator.Get<DynamicDifficultyManager>();
        }
        manager.DifficultySelected(mode);
        difficultyButton[IndexUtility.Clamp(difficultyButton, mode)].Select();
        Data.DifficultySelected(mode);
    }

    public void Open()
    {
        level = SceneManagement.LevelIndex;
        SetTitle();
        SetContent1();
        SetContent2();
        SetWeaponSprite();
        // Activating last means OnEnable runs after the texts and level are set.
        this.gameObject.SetActive(true);
    }

    void SetTitle()
    {
        title.text = string.Format("Level {0}", level + 1);
    }

    void SetContent1()
    {
        content1.text = string.Format("Mission: Defeat {0}  enemies", TimeManager.Enemies(level));
    }

    void SetContent2()
    {
        if (Data.WeaponUnlocked(weaponReward.GetElement(level).id))
        {
            content2.text = "You have already unlocked the permanent weapon";
        }
        else
        {
            content2.text = string.Format("Finish mission within {0} and get this permanent weapon", TimeManager.FormatTimeRequire(level));
        }
    }

    void SetWeaponSprite()
    {
        imageWeapon.sprite = WeaponReward.GetSprite(level);
    }

    void SetDifficultyButtons()
    {
        for(int i=0; i<difficultyButton.Length; i++)
        {
            // Copied into a local so each lambda gets its own index; capturing i would give every
            // button difficultyButton.Length.
            int mode = i;
            difficultyButton[i].AddOnUp(()=>
           {
               SetMode(mode);
           });
        }
    }

   public void Play()
    {
        this.gameObject.SetActive(false);
        // Example: level 2 loads the scene named "Level3".
        UIManager.LoadScene(string.Format("Level{0}", level + 1));
    }
}
