/*
 * Runs a rating popup that registers with BackButton, resets to the star panel, hides gameplay
 * controls and then either closes at once or shows the saved stars. It closes at once only when
 * the player has opted out and the popup was not opened from settings. Tapping a star saves the
 * rating and the opt-out flag to PlayerPrefs, picks a face and message, switches panels and starts
 * a seven-second real-time countdown. When the countdown ends, or ConfirmEmail is called first,
 * one to three stars open a feedback email and four or five open the Google Play page; Close then
 * hides the popup and loads LevelSelect.
 */
#pragma warning disable 0618

using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class RateUsManager : MonoBehaviour, IPopup
{
    LaunchController launchController;
    /// <summary>
    /// Zero-based index of the last star tapped; values below 3 (one to three stars) lead to the
    /// feedback email, and 3 or 4 lead to the store page.
    /// </summary>
    private int m_IndexHolder;
    bool dontAsk;
    private UIGamePlay gameplayUI;

    [SerializeField] private bool fromSettings;
    [SerializeField] private GameObject panelA;
    [SerializeField] private GameObject panleB;
    [SerializeField] private GameObject settingsGameObject;
    [SerializeField] private Text message;
    [SerializeField] private Image m_Face;
    [SerializeField] private Sprite m_GreyStar;
    [SerializeField] private Sprite m_GoldStar;
    /// <summary>
    /// Indexed as 2 for one star, 0 for two or three stars and 1 for four or five.
    /// </summary>
    [SerializeField] private Sprite[] m_Faces;
    /// <summary>
    /// Needs at least five entries, each carrying an Image, since LoadStars walks indices 0 to 4.
    /// </summary>
    [SerializeField] private GameObject[] m_Stars;
    /// <summary>
    /// Entries 0 to 3 hold the per-rating messages, and the last entry is appended to the four- and
    /// five-star messages, so at least four entries are needed.
    /// </summary>
    [SerializeField] [TextArea(3, 4)] private string[] messageText;

    //For external extension or plugin
    private UnityEvent onEnable;
    /// <summary>
    /// Both events are created on the first Add call and emptied after each invoke, so each
    /// registered listener fires once.
    /// </summary>
    private UnityEvent onDisable;

    private void Awake()
    {
        gameplayUI = Locator.Get<UIGamePlay>();
    }

    void OnEnable()
    {
        // Registration here is undone in OnDisable; RemovePopup, the IPopup entry point, just
        // closes.
        BackButton.AddPopup(this);
        if (!launchController)
        {
            launchController = Locator.Get<LaunchController>();
        }

        // Without this, reopening after a rating would still show the result panel.
        if (panleB.activeSelf)
        {
            panleB.SetActive(false);
            panelA.SetActive(true);
        }

        InvokeOnEnable();

        ActiveGamePlayUIElements(false);

        // GetInt returns 0 for a missing key, so a fresh install reads as not opted out.
        dontAsk = PlayerPrefs.GetInt("DontAsk") == 1;

        if ((dontAsk) && (!fromSettings))
        {
            Close();
        }
        else
        {
            LoadStars();
        }
    }

    void OnDisable()
    {
        BackButton.RemovePopup(this);
        InvokeOnDisable();
    }

    public void RemovePopup()
    {
        Close();
    }

    public void AddOnEnable(UnityAction call)
    {
        if (onEnable == null)
        {
            onEnable = new UnityEvent();
        }
        onEnable.AddListener(call);
    }

    public void InvokeOnEnable()
    {
        if (onEnable == null)
        {
            return;
        }
        onEnable.Invoke();
        onEnable.RemoveAllListeners();
    }

    public void AddOnDisable(UnityAction call)
    {
        if (onDisable == null)
        {
            onDisable = new UnityEvent();
        }
        onDisable.AddListener(call);
    }

    public void InvokeOnDisable()
    {
        if (onDisable == null)
        {
            return;
        }
        onDisable.Invoke();
        onDisable.RemoveAllListeners();
    }

    public void DontAskAgain()
    {
        PlayerPrefs.SetInt("DontAsk", 1);
        Close();
    }

    public void Close()
    {
        this.gameObject.SetActive(false);

        // Deactivating first runs OnDisable and stops the countdown coroutine, so after
        // ConfirmEmail the automatic action cannot fire a second time.
        UIManager.LoadScene("LevelSelect");
    }

    /// <summary>
    /// Example: starIndex 2 stores Star0 to Star2 as 1 and Star3 and Star4 as 0, so LoadStars shows
    /// three gold stars.
    /// </summary>
    public void SetStars(int starIndex)
    {
        ///Save Star State
        for (int i = 0; i < 5; i++)
        {
            if (i <= starIndex)
            {
                PlayerPrefs.SetInt("Star" + i, 1);
            }
            else
            {
                PlayerPrefs.SetInt("Star" + i, 0);
            }
        }

        ///Automatically just close the rate screen
        PlayerPrefs.SetInt("DontAsk", 1);

        ///Load Stars
        LoadStars();

        m_IndexHolder = starIndex;

        ///Smiley Faces and Message
        switch (m_IndexHolder)
        {
            case 0:
                {
                    m_Face.sprite = m_Faces[2];
                    message.text = messageText[0];
                    break;
                }
            case 1:
                {
                    m_Face.sprite = m_Faces[0];
                    message.text = messageText[1];
                    break;
                }
            case 2:
                {
                    m_Face.sprite = m_Faces[0];
                    message.text = messageText[1];
                    break;
                }
            case 3:
                {
                    message.text = messageText[2] + "\n\n";
                    message.text += messageText[messageText.Length - 1];
                    m_Face.sprite = m_Faces[1];
                    break;
                }
            case 4:
                {
                    message.text = messageText[3] + "\n\n";
                    message.text += messageText[messageText.Length - 1];
                    m_Face.sprite = m_Faces[1];
                    break;
                }
        }

        ///Automatically Send Email
        panelA.SetActive(false);
        panleB.SetActive(true);
        // Started by name, so renaming StartEmailAutomation would make this call fail.
        StartCoroutine("StartEmailAutomation");
    }

    public void ConfirmEmail()
    {
        if (m_IndexHolder < 3)
        {
            SendBadEmail();
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);///Google Play App Link
        }
        Close();
    }

    IEnumerator StartEmailAutomation()
    {
        // Real time keeps the countdown running even when Time.timeScale is 0.
        yield return StartCoroutine(WaitForRealSeconds(7f));

        if (m_IndexHolder < 3)
        {
            SendBadEmail();
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);///Google Play App Link
        }
        Close();
    }
    IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }

    private void SendBadEmail()
    {
        string email = StudioSettings.Instance.Email;
        string subject = MyEscapeURL("Customer Feedback");
        string body = MyEscapeURL("Tell us what you think about our game, send suggestions and ideas! And feel free to report bugs!\nBundleID " + Application.identifier + " " + Application.version);
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL(string url)
    {
        // EscapeURL writes spaces as plus signs; a literal plus in the input is already encoded as
        // %2B, so only the spaces become %20.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    void LoadStars()
    {
        for (int i = 0; i < 5; i++)
        {
            // Keys that were never set read as 0, so stars default to grey.
            if (PlayerPrefs.GetInt("Star" + i) == 1)
            {
                m_Stars[i].GetComponent<Image>().sprite = m_GoldStar;
            }
            else
            {
                m_Stars[i].GetComponent<Image>().sprite = m_GreyStar;
            }
        }
    }

    //For settings
    public void Prompted()
    {
        fromSettings = true;
    }

    public void OverrideDontAsk()
    {
        // OnEnable reloads dontAsk from PlayerPrefs, so this only changes the in-memory flag until
        // the next enable.
        dontAsk = false;
    }

    //active or diactive all gameplay ui such as crosshair and tapicon.
    void ActiveGamePlayUIElements(bool value)
    {
        if (!gameplayUI)
        {
            return;
        }

        if (gameplayUI.crosshairs)
        {
            gameplayUI.crosshairs.enabled = value;
        }
        if (gameplayUI.tapIcon)
        {
            gameplayUI.tapIcon.enabled = value;
        }

        gameplayUI.joystick.enabled = value;

        gameplayUI.ActiveAllPopups(value);
    }
}
