/*
 * Describes a weapon as an asset: its ID, base cost, weapon reference and upgrades. GetValues adds
 * onto the given values the stats of each upgrade that has an unlocked, switched-on attachment,
 * with the field of view taken from scope upgrades.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewWeaponStas", menuName = "Custom/Weapon Stats")]
public class WeaponStats:ScriptableObject
{
    [SerializeField]
	WeaponID _id;

    [SerializeField]
    int cost;

    [SerializeField]
    Weapon _weapon;

    [SerializeField][HideInInspector]
    WeaponUpgrade[] upgrade;

    /// <summary>
    /// Crossbow costs ten times the stored value; for example, a stored 50 gives 500.
    /// </summary>
    public int WeaponCost { get { return _id == WeaponID.Crossbow ? cost * 10: cost; } }

    public WeaponID id { get { return _id; } }

    public Weapon weapon { get { return _weapon; } }

    public WeaponUpgrade[] Upgrade { get { return upgrade; } }

    public WeaponUpgrade GetUpgrade(WeaponUpgrade.ID id)
    {
        for (int i = 0; i < upgrade.Length; i++)
        {
            if (upgrade[i].id == id) { return upgrade[i]; }
        }

        // Returns null when no upgrade has that ID.
        return null;
    }

    public Weapon.Values GetValues(Weapon.Values values, WeaponAttachmentManager attachManager)
    {
        WeaponAttachment attachment = null;
        for (int i = 0; i < upgrade.Length; i++)
        {
            attachment = attachManager.GetFirstEnable(upgrade[i].id);
            if (attachment == null) { continue; }

            // Upgrades apply in array order, so when several scopes qualify, the last one's fov
            // wins.
            values += upgrade[i].values;
            // For a scope, the fov produced by += is replaced by that upgrade's own fov; for other
            // types, the added fov stays.
            values.fov = attachment.type != WeaponAttachType.Scope ? values.fov : upgrade[i].values.fov;
        }
        return values;
    }
}
