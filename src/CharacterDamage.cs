/*
 * Health of a non-player character. ApplyDamage takes the damage off hitPoints; the hit that
 * brings them to zero or below kills the character, as does a "Die" message. It dies once: "Die"
 * is sent to its object, and an Enemy on it or above it dies (leaves the EnemyManager's live
 * enemies, bursts into cubes and is removed after its corpse time). A character that is not an
 * Enemy does the same itself: it leaves the live enemies, bursts into cubes and is removed after
 * removeDelay seconds.
 */
using UnityEngine;

public class CharacterDamage : MonoBehaviour
{
    public float hitPoints = 100f;
    public float removeDelay = 3f;

    private bool dead;

    /// <summary>
    /// Takes damage off hitPoints. The direction and the attacker's position are not used: the
    /// body does not react to where the hit came from.
    /// </summary>
    public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos)
    {
        if (dead)
        {
            return;
        }

        hitPoints -= damage;

        if (hitPoints <= 0f)
        {
            Die();
        }
    }

    // Also the receiver of the "Die" message (kill zones send it), so it guards against running
    // twice; the message it sends itself comes back here and returns.
    void Die()
    {
        if (dead)
        {
            return;
        }
        dead = true;

        SendMessage("Die", SendMessageOptions.DontRequireReceiver);

        Enemy enemy = GetComponentInParent<Enemy>();
        if (enemy)
        {
            enemy.Die();
            return;
        }

        EnemyManager manager = Locator.Get<EnemyManager>();
        if (manager)
        {
            manager.Remove(transform);
        }
        Enemy.DropCubes(gameObject);
        Destroy(gameObject, removeDelay);
    }
}
