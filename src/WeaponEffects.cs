/*
 * Sits on the player's weapon rig; FPSPlayer keeps a reference to it (WeaponEffectsComponent)
 * but nothing reads or calls anything on it: the weapons show their own muzzle flashes and the
 * enemy guns place their own hit particles. So it has no members.
 */
using UnityEngine;

public class WeaponEffects : MonoBehaviour
{
}
