using UnityEngine;

//Manages the level of difficulty of the game, recommend for a single player game
public class DynamicDifficultyManager : MonoBehaviour
{
    //How much the difficulty will increment
    public float m_Increment;
    //Which difficulty range is the maximum and highlighted (easy, medium or hard)
    private DifficultyRange m_DifficultySetting;
    private DifficultyRange m_EasySetting;
    private DifficultyRange m_MediumSetting;
    private DifficultyRange m_HardSetting;
    //How many times does the player had to die, until the difficulty drops
    public int m_TimesToDieToLower;
    //The deaths per difficulty range
    private int m_EasyDeaths;
    private int m_MediumDeaths;
    private int m_HardDeaths;

    //Stores the difficulty levels
    private float[] m_DifficultyLevels = new float[9];
    private int m_DifficultyIndex;

    private enum DifficultyRange {easy, medium, hard};
    private static DynamicDifficultyManager instance;
        
    //requires: getter of the instance of the singleton
    //modifies: -
    //effects: Returns the refrecence of the Singleton
    public static DynamicDifficultyManager Instance
    {
        get { return instance; }
    }

    //requires: -
    //modifies: instance, difficultySetting, difficultyLevels
    //effects: Initializes the singleton and its settings
    private void Awake()
    {
            if (!instance)
            {
                instance = this;
            Locator.Add<DynamicDifficultyManager>(this, false);
        }
        StartDifficulties();
        AssignIncrements();
        DifficultySelected(1); // 1 = Medium
    }

    //requires: -
    //modifies: EasySetting, MediumSetting, HardSetting
    //effects: Assigns the starting point of difficulty.
    private void StartDifficulties()
    {
        // Every range starts on its medium level
        m_EasySetting = DifficultyRange.medium;
        m_MediumSetting = DifficultyRange.medium;
        m_HardSetting = DifficultyRange.medium;
    }

    //requires: The base increment has been defined
    //modifies: Difficulty Levels
    //effects: Verifies the previous difficulty levels and defines the next ones.
    private void AssignIncrements()
    {
        m_DifficultyLevels[4] = 1;
        for (int i = 3; i > -1; i--)
            m_DifficultyLevels[i] = m_DifficultyLevels[i + 1] - m_Increment;
        for (int i = 5; i < 9; i++)
            m_DifficultyLevels[i] = m_DifficultyLevels[i - 1] + m_Increment;
    }

    //requires: -
    //modifies: -
    //effects: Returns the difficulty to highlight.
    public int GetDifficultyHighlight()
    {
        return (int)m_DifficultySetting;
    }

    //requires: -
    //modifies: -
    //effects: Gets the last difficulty level.
    public float GetPreviousDifficulty()
    {
        return m_DifficultyLevels[m_DifficultyIndex + 1];
    }

    //requires: -
    //modifies: -
    //effects: Gets the current difficulty from the array.
    public float GetDifficulty()
    {
        return m_DifficultyLevels[m_DifficultyIndex];
    }

    //required: The parameters can range from 0 to 2.
    //modifies: DifficultyIndex, DifficultySetting
    //effects: Sets the starting difficulty level from the menu.
    public void DifficultySelected(int Difficulty)
    {
        switch (Difficulty)
        {
            case 0:
                m_DifficultyIndex = (int)m_EasySetting;
                m_DifficultySetting = DifficultyRange.easy;
                break;

            case 1:
                m_DifficultyIndex = 3 + (int)m_MediumSetting;
                m_DifficultySetting = DifficultyRange.medium;
                break;

            case 2:
                m_DifficultyIndex = 6 + (int)m_HardSetting;
                m_DifficultySetting = DifficultyRange.hard;
                break;
        }
    }

    //requires: The current difficulty is less than max.
    //modifies: One of the settings
    //effects: When the player surpasses a difficulty level, increments the setting.
    public void IncrementDifficulty()
    {
        // This if will move the range of the difficulty when the player reaches the last level

        switch (m_DifficultySetting)
        {
            case DifficultyRange.easy:
                if (m_EasySetting == DifficultyRange.easy)
                    m_EasySetting = DifficultyRange.medium;
                else if (m_EasySetting == DifficultyRange.medium)
                    m_EasySetting = DifficultyRange.hard;
                m_DifficultyIndex = (int)m_EasySetting;
                break;

            case DifficultyRange.medium:
                if (m_MediumSetting == DifficultyRange.easy)
                    m_MediumSetting = DifficultyRange.medium;
                else if (m_MediumSetting == DifficultyRange.medium)
                    m_MediumSetting = DifficultyRange.hard;
                m_DifficultyIndex = 3 + (int)m_MediumSetting;
                break;

            case DifficultyRange.hard:
                if (m_HardSetting == DifficultyRange.easy)
                    m_HardSetting = DifficultyRange.medium;
                else if (m_HardSetting == DifficultyRange.medium)
                    m_HardSetting = DifficultyRange.hard;
                m_DifficultyIndex = 6 + (int)m_HardSetting;
                break;
        }
    }

    //requires: The current difficulty is greater than min.
    //modifies: One of the settings
    //effects: When the player dies by enough times, drops the setting.
    public void IncrementDeath()
    {
        int previousIndex = m_DifficultyIndex;
        switch (m_DifficultySetting)
        {
            case DifficultyRange.easy:
                m_EasyDeaths++;
                if (m_EasyDeaths >= m_TimesToDieToLower && m_EasySetting != DifficultyRange.easy)
                {
                    m_EasyDeaths = 0;
                    if (m_EasySetting == DifficultyRange.hard)
                        m_EasySetting = DifficultyRange.medium;
                    else if (m_EasySetting == DifficultyRange.medium)
                        m_EasySetting = DifficultyRange.easy;
                    m_DifficultyIndex = (int)m_EasySetting;
                }
                break;
            case DifficultyRange.medium:
                m_MediumDeaths++;
                if (m_MediumDeaths >= m_TimesToDieToLower && m_MediumSetting != DifficultyRange.easy)
                {
                    m_MediumDeaths = 0;
                    if (m_MediumSetting == DifficultyRange.hard)
                        m_MediumSetting = DifficultyRange.medium;
                    else if (m_MediumSetting == DifficultyRange.medium)
                        m_MediumSetting = DifficultyRange.easy;
                    m_DifficultyIndex = 3 + (int)m_MediumSetting;
                }
                break;
            case DifficultyRange.hard:
                m_HardDeaths++;
                if (m_HardDeaths >= m_TimesToDieToLower && m_HardSetting != DifficultyRange.easy)
                {
                    m_HardDeaths = 0;
                    if (m_HardSetting == DifficultyRange.hard)
                        m_HardSetting = DifficultyRange.medium;
                    else if (m_HardSetting == DifficultyRange.medium)
                        m_HardSetting = DifficultyRange.easy;
                    m_DifficultyIndex = 6 + (int)m_HardSetting;
                }
                break;
        }

        // It makes every enemy aware of updating its difficulty level, when it dropped
        if (m_DifficultyIndex != previousIndex)
            RecalculateEnemiesDifficulty();
    }

    //requires: -
    //modifies: -
    //effects: For each enemy, recalculate their difficulty level.
    private void RecalculateEnemiesDifficulty()
    {
        EnemyManager enemyMgr = Locator.Get<EnemyManager>();

        if (!enemyMgr)
            return;

        foreach(Enemy enemy in enemyMgr.Enemies)
        {
            if (!enemy)
                continue;
            enemy.SendMessage("RecalculateDifficulty", SendMessageOptions.DontRequireReceiver);
        }
            
        
    }
}
