/*
 * Marks the object an NPC's ranged attack is launched from: ArrowProjectile.Fire(NPCAttack, ...)
 * starts the arrow just above and ahead of its transform. Nothing else is read from it.
 */
using UnityEngine;

public class NPCAttack : MonoBehaviour
{
}
