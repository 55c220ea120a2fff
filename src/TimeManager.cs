/*
 * Keeps per-level data in six-slot arrays: time limits, enemy counts, unlockable weapon IDs and
 * weapons-won values loaded from PlayerPrefs. The first instance to wake becomes the static
 * Instance. CompletedInTime compares the test time with the limit stored at m_LevelIndex.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {
	private static TimeManager instance = null;
    public WeaponID[] unlockableWeapon;
    public int[] m_WeaponsWon;
    public int m_MinutesToTest, m_SecondsToTest;
    public int[] m_MinutesToBeat = new int[6], m_SecondsToBeat = new int[6], m_EnemiesInLevel = new int[6];
    public int m_LevelIndex = 0;

    public static TimeManager Instance

    {

        get { return instance; }

    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // These two arrays are rebuilt on every Awake, replacing inspector values. SetWeaponsWon
        // then fills in the won values, using 0 where no WeaponWon key is saved.
        unlockableWeapon = new WeaponID[6];
        m_WeaponsWon = new int[6];
        SetWeaponsWon();
    }

    public void SetMinutes(int index, int value)
    {
        m_MinutesToBeat[index] = value;
    }
    public void SetSeconds(int index, int value)
    {
        m_SecondsToBeat[index] = value;
    }
    public void SetWeaponWonID(int index, WeaponID id)
    {
        unlockableWeapon[index] = id;
    }
    public void SetEnemies(int index, int value)
    {
        m_EnemiesInLevel[index] = value;
    }

    public void SetWeaponsWon()
    {
        for (int i = 0; i < 6; i++)
        {
            if (PlayerPrefs.HasKey("WeaponWon" + i))
                m_WeaponsWon[i] = PlayerPrefs.GetInt("WeaponWon" + i);
            else
                m_WeaponsWon[i] = 0;
        }
    }

    public bool CompletedInTime()
    {
        if (SceneManagement.IsTutorial)
            return false;

        // The test time must be strictly below the limit; for example, a 2:30 limit passes for
        // 2:29 and 1:59 but not for 2:30.
        if (m_MinutesToBeat[m_LevelIndex] > m_MinutesToTest || ((m_MinutesToBeat[m_LevelIndex] == m_MinutesToTest) && (m_SecondsToBeat[m_LevelIndex] > m_SecondsToTest)))
        {
            return true;
        }

        return false;
    }

    public static string FormatTimeRequire(int level)
    {
        string minutes = Instance.m_MinutesToBeat[level].ToString();
        int seconds = Instance.m_SecondsToBeat[level];

        string formatSeconds = string.Format((seconds <= 9) ? "0{0}" : "{0}", seconds);

        return string.Format("{0}:{1}", minutes, formatSeconds);
    }

    public static int Enemies(int level)
    {
        return instance.m_EnemiesInLevel[level];
    }
}
