/*
 * Holds a weapon upgrade's ID, its cost and the stat values it adds.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponUpgrade
{
    public ID id;

    [SerializeField]
    int cost;

    public int Cost { get { return cost; } }

    public Weapon.Values values;

    /// <summary>
    /// Order matters: when visibility is decided, a higher value covers lower ones of the same
    /// attachment type.
    /// </summary>
    public enum ID
    {
        None,
        Upgrade1,
        Upgrade2,
        Upgrade3
    }
}
