/*
 * Asset that stores the weapon list and the unlockable weapon IDs. Weapons can be looked up by
 * array position or by WeaponID, and an editor context-menu Sort puts each weapon at the index
 * equal to its ID's numeric value.
 */
using UnityEngine;

/// <summary>
/// Generic class to store things about the player's weapons
/// </summary>
[CreateAssetMenu(fileName = "NewPlayerWeaponSettings", menuName = "Custom/Player Weapon Settings")]
public class PlayerWeaponSettings : ScriptableObject
{
    [SerializeField, HideInInspector]
    private WeaponID[] unlockables;

    [SerializeField, HideInInspector]
    private Weapon[] weapons;
    
    public WeaponID[] Unlockables
    {
        get { return unlockables; }
    }
    
    public Weapon[] Weapons
    {
        get { return weapons; }
    }
    
    public Weapon this[int index]
    {
        get { return weapons[index]; }
    }

    /// <summary>
    /// Linear search that returns the first weapon whose id matches, or null when none matches.
    /// </summary>
    public Weapon this[WeaponID id]
    {
        get
        {
            for (int i = 0; i < weapons.Length; i++)
            {
                if (weapons[i].id == id)
                {
                    return weapons[i];
                }
            }
            return null;
        }
    }

    [ContextMenu("Sort")]
    public void Sort()
    {
        Weapon[] sorted = new Weapon[weapons.Length];

        // Only ID values below the array length are placed, and slots with no matching weapon stay
        // null; for example, weapons with ID values 2, 0 and 1 end up at indexes 0, 1 and 2.
        for(WeaponID i = WeaponID.Unarmed; (int)i < sorted.Length; i++)
        {
            for(int j = 0; j < weapons.Length; j++)
            {
                if(weapons[j].id == i)
                {
                    sorted[(int)i] = weapons[j];
                    break;
                }
            }
        }
        weapons = sorted;
    }
}
