/*
 * Settings popup. While enabled it is registered with BackButton and hides the camera-touch
 * object. When disabled in the menu scene it restores camera touch and unpauses, unless rate-us
 * was pressed. Closing hides the popup and shows the pause canvas only in level scenes, and the
 * FPS toggle flips a two-image switch and enables FPSDisplay to match.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour, IPopup
{
    /// <summary>
    /// On/off switch drawn with two images: when on, left shows onSprite and right shows offSprite,
    /// and the reverse when off. It is a struct, so calls must go through the field itself, because
    /// changes made to a copy are lost.
    /// </summary>
    [System.Serializable]
    public struct ToggleButton
    {
        // Toggle Settings
        [SerializeField]
        private bool on;
        [SerializeField]
        private Image left;
        [SerializeField]
        private Image right;
        [SerializeField]
        private Sprite onSprite;
        [SerializeField]
        private Sprite offSprite;

        public bool On
        {
            get { return on; }
        }

        // Call at start of UI Element
        public void Initialize()
        {
            // Initialize to always off
            TurnOn(false);
        }

        public void Press()
        {
            TurnOn(!on);
        }

        public void TurnOn(bool value)
        {
            on = value;
            left.sprite = (on) ? onSprite : offSprite;
            right.sprite = (on) ? offSprite : onSprite;
        }
    }


    #region Public References
    public bool m_RateUsClicked;
    public GameObject m_CameraMoveTouch;
    public GameObject MyPauseCanvas;
    public GameObject rateUsButton;
    public GameObject privacyPolicyButton;
    public Text m_SettingsText;
    public Text m_FpsText;
    #endregion

    [SerializeField]
    private ToggleButton toggleButton;

    void Awake()
    {
    }

    void Start()
    {
        toggleButton.Initialize();
    }

    void OnEnable()
    {
        BackButton.AddPopup(this);
        m_RateUsClicked = false;

        m_CameraMoveTouch.SetActive(false);
    }

    void OnDisable()
    {
        BackButton.RemovePopup(this);

        // Scenes other than the menu return early here, so their time scale and camera-touch
        // object are left as they are.
        if (SceneManagement.MenuIndex != SceneManagement.Index)
            return;

        // prevent user from busting pause
        if (Time.timeScale == 0 && !m_RateUsClicked)
            Time.timeScale = 1;

        m_CameraMoveTouch.SetActive(true);
    }

    public void RemovePopup()
    {
        CloseButtonClicked();
    }

    public void RateUsClicked()
    {
        m_RateUsClicked = true;
    }
    public void CloseButtonClicked()
    {
        this.gameObject.SetActive(false);
        MyPauseCanvas.SetActive(SceneManagement.IsLevel);
    }

    public void ToggleFPS()
    {
        LaunchController launchController = Locator.Get<LaunchController>();
        if (!launchController)
            return;

        FPSDisplay display = launchController.GetComponent<FPSDisplay>();
        if (!display)
            return;

        toggleButton.Press();
        display.enabled = toggleButton.On;
    }

}
