/*
 * Holds a weapon's attachments and decides which of their models are visible. After Set supplies
 * the weapon ID, Initialize loads the saved flags and SetAttachment changes and saves one
 * upgrade's flags. Both then apply the same rule within each attachment type: an unlocked
 * attachment that is on is shown unless a higher-numbered attachment of that type is on and
 * visible, and lower-numbered attachments of the type are re-evaluated. Lookups filter the
 * serialized array by upgrade ID or type, in array order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class WeaponAttachmentManager
{
    [SerializeField]
    WeaponAttachment[] attachment;

    /// <summary>
    /// Not serialized, so it holds the enum's zero value until Set is called; Save, Load and
    /// SetAttachment use it for their keys.
    /// </summary>
    WeaponID id;

    public WeaponAttachment[] Attachment
    {
        get { return attachment; }
    }

    public void Set(WeaponID id)
    {
        this.id = id;
    }

    public void Save()
    {
        for (int i = 0; i < attachment.Length; i++)
        {
            attachment[i].Save(id);
        }
    }

    public void Load()
    {
        for (int i = 0; i < attachment.Length; i++)
        {
            attachment[i].Load(id);
        }
    }

    /// <summary>
    /// Call after Set, because Load builds its keys from id.
    /// </summary>
    public void Initialize()
    {
        Load();

        WeaponAttachment attachment = null;

        // Walks the types in enum order and each type's attachments in array order. Whether a
        // lower upgrade shows can depend on a higher one already activated earlier in this pass.
        var upgradeList = Enum.GetValues(typeof(WeaponAttachType));
        for (int i = 0; i < upgradeList.Length; i++)
        {
            foreach (var t in Get((WeaponAttachType)upgradeList.GetValue(i)))
            {
                attachment = t;

                // Locked attachments are skipped, and their objects keep whatever scene visibility
                // they had.
                if (!attachment.unlocked) { continue; }

                if (attachment.on)
                {
                    // Example with two Scope attachments, Upgrade1 then Upgrade2, both on and both
                    // initially hidden. Upgrade1 shows because Upgrade2 is not yet active.
                    // Upgrade2 then shows, and ActivePreviousOfType hides Upgrade1 because
                    // Upgrade2 is now on and active.
                    attachment.SetActive(!GreaterActiveOfType(attachment.upgradeIDToInt, attachment.type));
                    ActivePreviousOfType(attachment.upgradeIDToInt, false, attachment.type); 
                }
                else 
                { 
                    // When it is off, the attachment is hidden and lower upgrades are
                    // re-evaluated, so one it was covering can show again.
                    attachment.SetActive(false);
                    ActivePreviousOfType(attachment.upgradeIDToInt, true, attachment.type);
                }
            }
        }
    }

    /// <summary>
    /// Sets and saves the flags of every attachment with this upgrade ID, across all types, then
    /// reapplies visibility for each.
    /// </summary>
    public void SetAttachment(WeaponUpgrade.ID upgradeID, bool unlocked, bool on)
    {
        var attachments = Get(upgradeID);
        WeaponAttachment attachment = null;
        for (int i = 0; i < attachments.Length; i++)
        {
            attachment = attachments[i];
            attachment.Set(unlocked, on);
            attachment.Save(id);
            // Checked after saving, so a locked attachment still has its flags persisted, but its
            // visibility is left untouched.
            if (!attachment.unlocked) { continue; }

            if (attachment.on)
            {
                attachment.SetActive(!GreaterActiveOfType(attachment.upgradeIDToInt, attachment.type));
                ActivePreviousOfType(attachment.upgradeIDToInt, false, attachment.type);
            }
            else
            {
                attachment.SetActive(false);
                ActivePreviousOfType(attachment.upgradeIDToInt, true, attachment.type);
            }
        }
    }

    /// <summary>
    /// True when an attachment of this type with a higher upgrade number is on and its object is
    /// active right now. The result therefore changes as objects are toggled during a pass.
    /// </summary>
    public bool GreaterActiveOfType(int id, WeaponAttachType type)
    {
        var upgrades = Get(type);
        if(upgrades == null || upgrades.Length == 0) { return false; }

        WeaponAttachment attachment = null;
        for (int i = 0; i < upgrades.Length; i++)
        {
            attachment = upgrades[i];
            if (attachment.upgradeIDToInt > id && attachment.on && attachment.activeSelf) { return true; }
        }

        return false;
    }

    /// <summary>
    /// Re-evaluates every lower-numbered attachment of the type: each is shown only if it is on and
    /// not covered by a higher active one. Its unlocked flag is not consulted here.
    /// </summary>
    void ActivePreviousOfType(int id, bool active, WeaponAttachType type)
    {
        var upgrades = Get(type);
        if (upgrades == null || upgrades.Length == 0) { return; }

        WeaponAttachment attachment = null;
        for (int i = 0; i < upgrades.Length; i++)
        {
            attachment = upgrades[i];
            if (attachment.upgradeIDToInt < id)
            { attachment.SetActive(!GreaterActiveOfType(attachment.upgradeIDToInt, attachment.type) && attachment.on); }
        }
    }

    /// <summary>
    /// Direct array access; an index outside the array throws.
    /// </summary>
    public WeaponAttachment Get(int index)
    {
        return attachment[index];
    }

    /// <summary>
    /// Returns the first match in array order, or null when none matches.
    /// </summary>
    public WeaponAttachment GetFirst(WeaponUpgrade.ID upgradeID)
    {
        WeaponAttachment attach = null;
        for (int i = 0; i < attachment.Length; i++)
        {
            attach = attachment[i];
            if (attach.upgradeID == upgradeID) { return attach; }
        }

        return null;
    }

    /// <summary>
    /// Also requires the attachment to be unlocked and on; WeaponStats.GetValues uses this to
    /// decide which upgrades count.
    /// </summary>
    public WeaponAttachment GetFirstEnable(WeaponUpgrade.ID upgradeID)
    {
        WeaponAttachment attach = null;
        for (int i = 0; i < attachment.Length; i++)
        {
            attach = attachment[i];
            if (attach.upgradeID == upgradeID && attach.unlocked && attach.on) { return attach; }
        }

        return null;
    }

    public WeaponAttachment GetFirst(WeaponAttachType attachType)
    {
        WeaponAttachment attach = null;
        for (int i = 0; i < attachment.Length; i++)
        {
            attach = attachment[i];
            if (attach.type == attachType) { return attach; }
        }

        return null;
    }

    public WeaponAttachment GetFirstEnable(WeaponAttachType attachType)
    {
        WeaponAttachment attach = null;
        for (int i = 0; i < attachment.Length; i++)
        {
            attach = attachment[i];
            if (attach.type == attachType && attach.unlocked && attach.on) { return attach; }
        }

        return null;
    }

    /// <summary>
    /// Builds a new array on every call; it is empty rather than null when nothing matches.
    /// </summary>
    public WeaponAttachment[] Get(WeaponUpgrade.ID upgradeID)
    {
        var list = new List<WeaponAttachment>();
        WeaponAttachment attachment = null;

        for (int i = 0; i < this.attachment.Length; i++)
        {
            attachment = Get(i);
            if (attachment.upgradeID == upgradeID) { list.Add(attachment); }
        }

        return list.ToArray();
    }

    public WeaponAttachment[] Get(WeaponAttachType type)
    {
        var list = new List<WeaponAttachment>();
        WeaponAttachment attachment = null;

        for (int i = 0; i < this.attachment.Length; i++)
        {
            attachment = Get(i);
            if (attachment.type == type) { list.Add(attachment); }
        }

        return list.ToArray();
    }
}
