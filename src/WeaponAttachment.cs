/*
 * Describes one weapon attachment: its upgrade ID, attachment type, unlocked and on flags, and the
 * scene object that shows it. Save and Load persist the two flags through Data under a key built
 * from the weapon, upgrade and type. Attachments whose upgrade is None are never saved or loaded.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponAttachment
{
    [SerializeField]
    private WeaponUpgrade.ID _upgradeID;

    [SerializeField]
    private WeaponAttachType _type;
    public bool unlocked;
    public bool on;

    [SerializeField]
    private GameObject _gameObject;

    public WeaponUpgrade.ID upgradeID
    {
        get { return _upgradeID; }
    }

    public int upgradeIDToInt
    {
        get { return (int)upgradeID; }
    }

    public WeaponAttachType type
    {
        get { return _type; }
    }

    /// <summary>
    /// False when no object is assigned, so an attachment without a model never counts as shown.
    /// </summary>
    public bool activeSelf
    {
        get { return gameObject && gameObject.activeSelf;  }
    }

    public GameObject gameObject
    {
        get { return _gameObject; }
    }

    /// <summary>
    /// Changes only the flag; the object's visibility and its saved state are left to the caller.
    /// </summary>
    public void Set(bool on)
    {
        this.on = on;
    }

    public void Set(bool unlocked, bool on)
    {
        this.unlocked = unlocked;
        this.on = on;
    }

    public void Save(WeaponID id)
    {
        // Upgrade None has no key, so nothing is written for it.
        if (upgradeID == WeaponUpgrade.ID.None) { return; }

        var key = Data.AttachmentKey(id, upgradeID, type);
        Data.SaveAttachment(key, "unlocked", unlocked);
        Data.SaveAttachment(key, "on", on);
    }

    public void Load(WeaponID id)
    {
        // For upgrade None, the flags keep their serialized or current values.
        if (upgradeID == WeaponUpgrade.ID.None) { return; }

        var key = Data.AttachmentKey(id, upgradeID, type);
        unlocked = Data.LoadAttachment(key, "unlocked");
        on = Data.LoadAttachment(key, "on");
    }

    /// <summary>
    /// Does nothing without an assigned object, so model-less attachments can still carry flags.
    /// </summary>
    public void SetActive(bool value)
    {
        if (null == gameObject) { return; }
        gameObject.SetActive(value);
    }
}
