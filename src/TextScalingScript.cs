/*
 * On Start, scales the font size of every referenced label, and the radar's Distance, by the
 * screen width relative to a 414-pixel reference width. The ratio is kept to one decimal through
 * integer math: multiply by the ratio times ten, truncated, then divide by ten. Scaling runs only
 * from Start, so sizes are not compounded.
 */
using UnityEngine;
using UnityEngine.UI;

//This script scales the text for other devices

public class TextScalingScript : MonoBehaviour
{
    [SerializeField]
    public Text m_ZoomText;
    [SerializeField]
    public Text m_ReloadText;
    [SerializeField]
    public Text m_JumpText;
    [SerializeField]
    public Text m_RunText;
    [SerializeField]
    public Text m_CrouchText;
    [SerializeField]
    public Text m_TapText;
    [SerializeField]
    public Text m_HealthText;
    [SerializeField]
    public Text m_AmmoText;
    [SerializeField]
    public Text m_LevelNumberText;
    [SerializeField]
    public Text m_LevelTimerText;
    [SerializeField]
    public Text m_EnemyText;
    [SerializeField]
    public Text m_DeathScriptText;
    [SerializeField]
    public Text m_DeathTimerText;
    [SerializeField]
    public Text m_DeathNoThanksText;
    /// <summary>
    /// Every label must be assigned in the inspector; an unassigned one throws in Start and leaves
    /// the labels after it unscaled.
    /// </summary>
    [SerializeField]
    public Text m_LevelCompletedText1, m_LevelCompletedText2, m_LevelCompletedText3, m_LevelCompletedText4;

    [SerializeField]
    public NewRadarScript m_RadarDistance;

    // Use this for initialization
    void Start ()
    {
        InitaliseTextScale();
    }

    void InitaliseTextScale()
    {
        // Float division; an integer divisor would cut the ratio to a whole number. Example: width
        // 1080 gives 2.608, so the factor is 26 and font size 20 becomes 20 * 26 / 10 = 52; width
        // 320 gives factor 7, and 20 becomes 14.
        float screenRatio = Screen.width / 414.0f;
        Debug.Log(screenRatio.ToString() + " FIX");

        //Scale for controls
        m_ZoomText.fontSize *= (int)(screenRatio * 10);
        // Multiplying before dividing keeps the tenth, but the division still truncates, so size
        // 15 at factor 7 gives 105 / 10 = 10.
        m_ZoomText.fontSize /= 10;
        m_ReloadText.fontSize *= (int)(screenRatio * 10);
        m_ReloadText.fontSize /= 10;
        m_JumpText.fontSize *= (int)(screenRatio * 10);
        m_JumpText.fontSize /= 10;
        m_RunText.fontSize *= (int)(screenRatio * 10);
        m_RunText.fontSize /= 10;
        m_CrouchText.fontSize *= (int)(screenRatio * 10);
        m_CrouchText.fontSize /= 10;
        m_TapText.fontSize *= (int)(screenRatio * 10);
        m_TapText.fontSize /= 10;

        //Scale for stats
        m_HealthText.fontSize *= (int)(screenRatio * 10);
        m_HealthText.fontSize /= 10;
        m_AmmoText.fontSize *= (int)(screenRatio * 10);
        m_AmmoText.fontSize /= 10;
        m_LevelNumberText.fontSize *= (int)(screenRatio * 10);
        m_LevelNumberText.fontSize /= 10;
        m_LevelTimerText.fontSize *= (int)(screenRatio * 10);
        m_LevelTimerText.fontSize /= 10;
        m_EnemyText.fontSize *= (int)(screenRatio * 10);
        m_EnemyText.fontSize /= 10;
        // The radar range is scaled with the same factor as the labels.
        m_RadarDistance.Distance *= (int)(screenRatio * 10);
        m_RadarDistance.Distance /= 10;

        //Scale for death
        m_DeathScriptText.fontSize *= (int)(screenRatio * 10);
        m_DeathScriptText.fontSize /= 10;
        m_DeathNoThanksText.fontSize *= (int)(screenRatio * 10);
        m_DeathNoThanksText.fontSize /= 10;
        m_DeathTimerText.fontSize *= (int)(screenRatio * 10);
        m_DeathTimerText.fontSize /= 10;

        //Scale for level completed
        m_LevelCompletedText1.fontSize *= (int)(screenRatio * 10);
        m_LevelCompletedText1.fontSize /= 10;
        m_LevelCompletedText2.fontSize *= (int)(screenRatio * 10);
        m_LevelCompletedText2.fontSize /= 10;
        m_LevelCompletedText3.fontSize *= (int)(screenRatio * 10);
        m_LevelCompletedText3.fontSize /= 10;
        m_LevelCompletedText4.fontSize *= (int)(screenRatio * 10);
        m_LevelCompletedText4.fontSize /= 10;
    }
}
