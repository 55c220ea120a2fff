/*
 * Identifies a weapon. The value is the weapon's index in the sorted weapon list and in the weapon
 * name table, so Unarmed is 0 and the values follow one another; the shop weapons are 21 to 26 in
 * the order of its price and name tables.
 */
public enum WeaponID
{
    Unarmed = 0,
    Machete = 1,
    M1911 = 2,
    Shotgun = 3,
    MP5 = 4,
    AK47 = 5,
    M4 = 6,
    Sniper = 7,
    Bow = 9,
    WandFire = 10,
    WandIce = 11,
    WandLightning = 12,
    WandEarth = 13,
    WandArcane = 14,
    WandShadow = 15,
    WandWind = 16,
    WandWater = 17,
    WandLight = 18,
    WandLife = 19,
    TommyGun = 21,
    SwatRifle = 22,
    Crossbow = 23,
    Glock = 24,
    LaserCannon = 25,
    ArmySniper = 26
}
