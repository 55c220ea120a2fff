/*
 * The slot a weapon attachment occupies.
 */
public enum WeaponAttachType
{
    Clip,
    Muzzle,
    Scope
}
