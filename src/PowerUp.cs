/*
 * Keeps the four power-ups as static ints, where 1 means held, and stores them in PlayerPrefs
 * through Load and Save. ChoosePowerUp makes a weighted random pick among the ones not held, using
 * the weights in Probability. OfferStartPowerUp draws its offer with immediate-mode GUI.Button, so
 * it must be called from OnGUI every frame. It returns false while the offer or its 10-second
 * congratulation is showing and true once it is done, and it shows nothing until WaitedForPlay has
 * been called.
 */
using UnityEngine;

public static class PowerUp
{
    public static float speedIncreasePercentage = 0.25f;
    public enum Type
    {
        bullet,
        bulletRIP,
        armor,
        speed,
        none
    };

    /// <summary>
    /// Relative weights rather than fixed percentages; only the weights of power-ups not yet held
    /// are summed.
    /// </summary>
    public static class Probability
    {
        public static float bullet = 20.0f;
        public static float bulletRIP = 10.0f;
        public static float armor = 20.0f;
        public static float speed = 20.0f;
        public static float none = 30.0f;
    }
    public static int bullet = 0;
    public static int bulletRIP = 0;
    public static int armor = 0;
    public static int speed = 0;
    /// <summary>
    /// Set once the offer button is used, or at once when nothing is offered, and switches
    /// OfferStartPowerUp to its congratulation timer.
    /// </summary>
    public static bool buttonPressed = false;
    /// <summary>
    /// Keeps the same pick across OnGUI calls until it is granted.
    /// </summary>
    static bool powerUpChosen = false;
    /// <summary>
    /// Time.timeSinceLevelLoad when the congratulation began, with 0 meaning it hasn't started.
    /// </summary>
    static float congratsStartTime = 0;
    static bool m_PlayerDied;
    static bool m_NoPowerUp;
    static bool m_WaitedForPlay;
    public static Type powerUpOffered;

    /// <summary>
    /// Check for saved data
    /// </summary>
    public static void Load ()
    {
        // A missing key reads as 0, which means not held.
        bullet = PlayerPrefs.GetInt ("bulletBonus");
        bulletRIP = PlayerPrefs.GetInt ("bulletRIPBonus");
        armor = PlayerPrefs.GetInt ("armorBonus");
        speed = PlayerPrefs.GetInt ("speedBonus");
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// // Save data
    /// </summary>
    public static void Save ()
    {
        PlayerPrefs.SetInt ("bulletBonus", bullet);
        PlayerPrefs.SetInt ("bulletRIPBonus", bulletRIP);
        PlayerPrefs.SetInt ("armorBonus", armor);
        PlayerPrefs.SetInt ("speedBonus", speed);
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// Chooses a random powerup from a weighted list of the remaining unclaimed powerups.
    /// </summary>
    /// <returns>The power up.</returns>
    public static Type ChoosePowerUp (bool noneIsOption)
    {
        // If already have every powerup or the Last chance powerup, don't offer
        if (bullet + bulletRIP + armor + speed == 4 || PlayerPrefs.GetInt ("LastPowerUpDay") == System.DateTime.Now.DayOfYear && PlayerPrefs.GetInt ("LastChanceDay") == System.DateTime.Now.DayOfYear)
            return Type.none;

        // Else
        float max = 0.01f;
        // With nothing held, max = 0.01 + 20 + 10 + 20 + 20 = 70.01. The 0.01 start leaves a thin
        // band above the weights that falls through to none.
        if (bullet != 1)
            max += Probability.bullet;
        if (bulletRIP != 1)
            max += Probability.bulletRIP;
        if (armor != 1)
            max += Probability.armor;
        if (speed != 1)
            max += Probability.speed;
        // Scales the none weight by the share of weight still open: with nothing held, 70.01 /
        // 70.001 * 30 ≈ 30.004, so max ≈ 100.01 and none gets about 30 percent.
        if (noneIsOption)
            max += (max / (Probability.bullet + Probability.bulletRIP + Probability.armor + Probability.speed + 0.001f)) * Probability.none;

        // With nothing held, rand below 20 gives bullet, below 30 bulletRIP, below 50 armor and
        // below 70 speed.
        float rand = Random.Range (0, max);
        float current = 0;

        // Held power-ups add nothing to current, so the bands close up: with bullet held, max is
        // 50.01 and bulletRIP takes any rand below 10.
        if (bullet != 1)
        {
            current += Probability.bullet;
            if (rand < current)
                return Type.bullet;
        }
        if (bulletRIP != 1)
        {
            current += Probability.bulletRIP;
            if (rand < current)
                return Type.bulletRIP;
        }
        if (armor != 1)
        {
            current += Probability.armor;
            if (rand < current)
                return Type.armor;
        }
        if (speed != 1)
        {
            current += Probability.speed;
            if (rand < current)
                return Type.speed;
        }
        return Type.none;
    }

    public static bool OfferStartPowerUp ()
    {
        Load ();
        // Skips the offer and reports done when all four are held or NoStartPowerUp is 1.
        if (!(bullet + armor + speed + bulletRIP >= 4 || PlayerPrefs.GetInt("NoStartPowerUp") == 1) )
        {
            // Nothing is offered before WaitedForPlay or after today's offer was used, and both
            // cases return true.
            if (PlayerPrefs.GetInt("LastPowerUpDay") != System.DateTime.Now.DayOfYear && m_WaitedForPlay)
            {
                if(!powerUpChosen)
                {
                    powerUpOffered = ChoosePowerUp(false);
                    powerUpChosen = true;
                }

                // An empty pick goes straight to the timer below, so after 10 seconds only
                // LastPowerUpDay is stamped.
                if (powerUpOffered == Type.none)
                {
                    buttonPressed = true;
                }
                else if (!buttonPressed)
                {
                    // The button size depends on both screen width and height, and its height is a
                    // quarter of its width.
                    if (GUI.Button(new Rect(Screen.width * 0.14f + Screen.height * 0.45f, Screen.height * 0.55f, Screen.width * 0.72f - Screen.height * 0.45f, (Screen.width * 0.72f - Screen.height * 0.45f) / 4), "JUST TO COMPILE"))
                    {
                        LaunchController controller = Locator.Get<LaunchController>();
                        AnalyticsManager.Instance.IncrementPowerUpWatches();
                        AnalyticsManager.Instance.SendOffPowerUpVideos();
                        buttonPressed = true;
                        if (controller && !controller.NoAds)
                        {
                            // The rewarded ad gets a null callback; the grant comes from the timer
                            // below, not from the ad result.
                            IronSourceAdManager.Instance.ShowRewardedAd(null);
                        }
                        return false;
                    }
                    if (GUI.Button (new Rect (Screen.width * 0.40f + Screen.height * 0.225f, Screen.height * 0.775f, Screen.width * 0.20f, Screen.height * 0.1f), "No Thanks")) {
	                    // Declining stamps today as used, so the next call returns true from the
	                    // day check.
	                    PlayerPrefs.SetInt ("LastPowerUpDay", System.DateTime.Now.DayOfYear);
						return true;
					}

                    return false;
                }

                // The timer starts on the first call after the press and is set only while it is
                // still 0.
                if (congratsStartTime == 0)
                    congratsStartTime = Time.timeSinceLevelLoad;
                // Ten seconds later the pick is granted and saved, the flags are cleared and the
                // day is stamped.
                if (Time.timeSinceLevelLoad > congratsStartTime + 10)
                {
                    powerUpChosen = false;
                    buttonPressed = false;
                    congratsStartTime = 0;
                    if (powerUpOffered == Type.bullet)
                        bullet = 1;
                    if (powerUpOffered == Type.bulletRIP)
                        bulletRIP = 1;
                    if (powerUpOffered == Type.armor)
                        armor = 1;
                    if (powerUpOffered == Type.speed)
                        speed = 1;
                    PlayerPrefs.SetInt ("LastPowerUpDay", System.DateTime.Now.DayOfYear);
                    Save ();
                    return true;
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Resets all powerups to uncollected
    /// </summary>
    public static void Reset ()
    {
        bullet = 0;
        bulletRIP = 0;
        armor = 0;
        speed = 0;

        Save ();
    }

    public static void NoPowerUp()
    {
        // m_NoPowerUp ends up true only when none of the four is held.
        if ((bullet + bulletRIP + armor + speed) >= 1)
            m_NoPowerUp = false;
        else
            m_NoPowerUp = true;
    }

    public static void WaitedForPlay()
    {
        m_WaitedForPlay = true;
    }

    public static bool GetNoPowerUp()
    {
        return m_NoPowerUp;
    }

    public static void PlayerDied()
    {
        m_PlayerDied = true;
    }

}
