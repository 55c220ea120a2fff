/*
 * One weapon slot of the pause screen: the weapon's picture and its ammo text.
 */
using System;
using UnityEngine.UI;

[Serializable]
public class WeaponSelectionObj
{
    public Image WeaponImg;
    public Text WeaponAmmo;
}
