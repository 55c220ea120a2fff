/*
 * Save data of the game. What must outlive a scene or a restart (unlocked weapons, attachments,
 * tutorial flags, the chosen difficulty) is kept in PlayerPrefs; the spawn point only lives while
 * the level is played, so it is kept in memory.
 */
using GameData;
using UnityEngine;

public static class Data
{
    /// <summary>
    /// The WeaponID's string form is appended, so a saved flag is tied to how the id prints.
    /// </summary>
    const string WeaponUnlockedKey = "WeaponUnlocked_";
    const string LastWeaponKey = "LastWeapon";
    const string AttachmentKeyPrefix = "Attachment_";
    const string FinishedTutorialKey = "FinishedTutorial";
    const string ReplayingTutorialKey = "ReplayingTutorial";
    const string DifficultySelectedKey = "DifficultySelected";

    // Medium, as DynamicDifficultyManager starts.
    const int DefaultDifficulty = 1;

    /// <summary>
    /// Kept only in memory: it stays Vector3.zero until PlayerSpawnPoint sets it, and the rotation
    /// stays identity until PlayerSpawnRotation sets it.
    /// </summary>
    static Vector3 playerSpawnPoint;
    static Quaternion playerSpawnRotation = Quaternion.identity;

    #region Weapons

    public static bool WeaponUnlocked(WeaponID id)
    {
        return GetBool(WeaponUnlockedKey + id);
    }

    public static void WeaponUnlocked(WeaponID id, bool unlocked)
    {
        SetBool(WeaponUnlockedKey + id, unlocked);
    }

    public static void LastWeapon(WeaponID id)
    {
        // Stored as the id's integer value.
        PlayerPrefs.SetInt(LastWeaponKey, (int)id);
        PlayerPrefs.Save();
    }

    #endregion

    #region Attachments

    public static K AttachmentKey(WeaponID id, WeaponUpgrade.ID upgradeID, WeaponAttachType type)
    {
        // Example of the layout: prefix, then the weapon id, upgrade id and attach type, each
        // joined by an underscore.
        return new K(AttachmentKeyPrefix + id + "_" + upgradeID + "_" + type);
    }

    public static void SaveAttachment(K key, string field, bool value)
    {
        SetBool(key.Field(field), value);
    }

    public static bool LoadAttachment(K key, string field)
    {
        return GetBool(key.Field(field));
    }

    #endregion

    #region Tutorial

    public static bool FinishedTutorial()
    {
        return GetBool(FinishedTutorialKey);
    }

    public static void FinishedTutorial(bool finished)
    {
        SetBool(FinishedTutorialKey, finished);
    }

    public static bool ReplayingTutorial()
    {
        return GetBool(ReplayingTutorialKey);
    }

    public static void ReplayingTutorial(bool replaying)
    {
        SetBool(ReplayingTutorialKey, replaying);
    }

    #endregion

    #region Difficulty

    /// <summary>
    /// 0 easy, 1 medium, 2 hard.
    /// </summary>
    public static int DifficultySelected()
    {
        // A game that never saved a difficulty reads 1.
        return PlayerPrefs.GetInt(DifficultySelectedKey, DefaultDifficulty);
    }

    public static void DifficultySelected(int mode)
    {
        // Any int is stored as given; only 0, 1 and 2 are given a meaning.
        PlayerPrefs.SetInt(DifficultySelectedKey, mode);
        PlayerPrefs.Save();
    }

    #endregion

    #region Spawn point

    public static Vector3 PlayerSpawnPoint()
    {
        return playerSpawnPoint;
    }

    public static void PlayerSpawnPoint(Vector3 position)
    {
        playerSpawnPoint = position;
    }

    public static void PlayerSpawnRotation(Quaternion rotation)
    {
        playerSpawnRotation = rotation;
    }

    #endregion

    static bool GetBool(string key)
    {
        // A missing key reads as 0 and so false. Only a stored 1 counts as true; 2, −1 or any
        // other value reads false.
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    static void SetBool(string key, bool value)
    {
        // Save writes to disk after every change, so each flag survives even if the game quits
        // without a clean exit.
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
