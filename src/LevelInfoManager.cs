/*
 * Fills the level information panel for one level: its name, enemy goal, time limit for the
 * permanent weapon reward, the weapon picture and the start button label. NewLevelSelectManager
 * calls SetInfo with a level from 1 to 6 and the lock state from LevelSelected.GetState. SetInfo
 * stores that level in a field, and SetPermanentWeaponImage and HideWhenLocked read it, so they
 * only run after it is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelInfoManager : MonoBehaviour
{
    [SerializeField]
    private PlayerWeaponSettings playerWeaponSettings;

    [SerializeField]
    private Text levelNameTxt;

    [SerializeField]
    private Text missionDescriptionTxt;

    [SerializeField]
    private string[] levelsNameList;

    [Header("Permanent weapon")]
    [SerializeField]
    private Text permanentWeaponTxt;

    [SerializeField]
    private Image permanentWeaponImg;

    [SerializeField]
    private Sprite[] lockedWeaponsSprites;

    [SerializeField]
    private Sprite[] unlockedWeaponsSprites;

    [Header("Difficulty and next button parents")]
    [SerializeField]
    private GameObject difficulty;

    [SerializeField]
    private GameObject nextBtn;

    private int level;

    public void SetInfo(int level, bool isLocked)
    {
        // Whatever list the Inspector set is replaced on every call, so the name list always has
        // six entries, indexed by level - 1.
        levelsNameList = new string[] { "关卡1", "关卡2", "关卡3", "关卡4", "关卡5", "关卡6" };
        transform.Find("LSInfo/LSDifficulty/LSEasyBtn/LSEasyTxt").GetComponent<Text>().text = "简单";
        transform.Find("LSInfo/LSDifficulty/LSHardBtn/LSHardTxt").GetComponent<Text>().text = "困难";
        transform.Find("LSInfo/LSNextBtn/NextTxt").GetComponent<Text>().text = "开始";
        // Levels 4 and up show the unlock label until the OPEN_ABI_LEVELS flag is saved as true,
        // matching the purchase gate in NewLevelSelectManager.StartLevel.
        if(level >= 4 && !Locator.Get<LaunchController>().GetABI(LInfo.SPater.OPEN_ABI_LEVELS))
        {
            transform.Find("LSInfo/LSNextBtn/NextTxt").GetComponent<Text>().text = "解锁";
        }

        // Without a TimeManager instance nothing below runs, and the level field and texts keep
        // their previous values.
        if (TimeManager.Instance)
        {
            this.level = level;
            // Resetting the name here also drops the locked suffix that HideWhenLocked may have
            // added on an earlier call.
            levelNameTxt.text = levelsNameList[level - 1];
            missionDescriptionTxt.text = "击败 " + TimeManager.Instance.m_EnemiesInLevel[level - 1] + " 名敌人";
            string timeSec;
            // Zero seconds is shown as 00, so 2 minutes and 0 seconds reads 2:00, while 2 and 30
            // reads 2:30.
            if (TimeManager.Instance.m_SecondsToBeat[level - 1] == 0)
                timeSec = "00";
            else
                timeSec = "" + TimeManager.Instance.m_SecondsToBeat[level - 1];
            permanentWeaponTxt.text = "在规定 " + TimeManager.Instance.m_MinutesToBeat[level - 1] + ":" + timeSec
                + " 内完成任务可以获得这种永久武器.";
            SetPermanentWeaponImage();
            HideWhenLocked(isLocked);
        }
        else
            Debug.LogFormat("<Color=blue>You need to run from menu level</Color>");
    }

    private void SetPermanentWeaponImage()
    {
        // The same level - 1 index picks the weapon and both sprites, so Unlockables and each
        // sprite array need one entry per level.
        WeaponID weaponID = playerWeaponSettings.Unlockables[level - 1];

        if (Data.WeaponUnlocked(weaponID))
            permanentWeaponImg.sprite = unlockedWeaponsSprites[level - 1];
        else
            permanentWeaponImg.sprite = lockedWeaponsSprites[level - 1];
    }

    private void HideWhenLocked(bool isLocked)
    {
        if (isLocked)
        {
            difficulty.SetActive(false);
            nextBtn.SetActive(false);
            levelNameTxt.text = levelsNameList[level - 1] + " - 未解锁";
        }
        else
        {
            difficulty.SetActive(true);
            nextBtn.SetActive(true);
        }
    }
}
