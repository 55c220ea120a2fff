/*
 * Something that blows up: a barrel, a mine, a spider bot. Damage takes hit points off it and the
 * hit that brings them to zero sets it off; Explode sets it off at once. It explodes once: the
 * effect prefab appears where it stands, its AudioSource plays, it leaves the EnemyManager's
 * live enemies and bursts into cubes if it was one, and everything within radius is hurt by
 * damage at the centre, falling off to nothing at the edge (AreaDamage). The object is removed
 * removeDelay seconds later.
 */
using UnityEngine;

public class ExplosiveObject : MonoBehaviour
{
    public float hitPoints = 20f;
    public float radius = 5f;
    public float damage = 100f;
    public GameObject explosionEffect;
    public float removeDelay = 1f;

    private bool exploded;

    public void Damage(float amount)
    {
        if (exploded)
        {
            return;
        }

        hitPoints -= amount;

        if (hitPoints <= 0f)
        {
            Explode();
        }
    }

    public void Explode()
    {
        if (exploded)
        {
            return;
        }
        exploded = true;

        Burst(this, explosionEffect);

        EnemyManager manager = Locator.Get<EnemyManager>();
        if (manager && manager.Remove(transform))
        {
            Enemy.DropCubes(gameObject);
        }

        AreaDamage(transform.position, radius, damage);

        Destroy(gameObject, removeDelay);
    }

    /// <summary>The blast seen and heard: the effect prefab where the object stands, and its AudioSource.</summary>
    public static void Burst(Component at, GameObject effect)
    {
        if (effect)
        {
            Instantiate(effect, at.transform.position, at.transform.rotation);
        }

        AudioSource sound = at.GetComponent<AudioSource>();
        if (sound)
        {
            sound.Play();
        }
    }

    /// <summary>
    /// Hurts the player, characters, breakables and other explosives within radius of center:
    /// damage at the centre, less in proportion to the distance, nothing at radius. Explosives
    /// that are hurt enough explode in turn.
    /// </summary>
    public static void AreaDamage(Vector3 center, float radius, float damage)
    {
        FPSPlayer player = Locator.Get<FPSPlayer>();
        if (player)
        {
            float amount = Falloff(player.transform.position, center, radius, damage);
            if (amount > 0f)
            {
                player.ApplyDamage((int)amount);
            }
        }

        foreach (Stats stats in FindObjectsOfType<Stats>())
        {
            float amount = Falloff(stats.transform.position, center, radius, damage);
            if (amount > 0f)
            {
                stats.Damage(amount, stats.transform.position - center, center);
            }
        }

        foreach (CharacterDamage character in FindObjectsOfType<CharacterDamage>())
        {
            float amount = Falloff(character.transform.position, center, radius, damage);
            if (amount > 0f)
            {
                character.ApplyDamage(amount, character.transform.position - center, center);
            }
        }

        foreach (BreakableObject breakable in FindObjectsOfType<BreakableObject>())
        {
            float amount = Falloff(breakable.transform.position, center, radius, damage);
            if (amount > 0f)
            {
                breakable.ApplyDamage(amount);
            }
        }

        foreach (ExplosiveObject explosive in FindObjectsOfType<ExplosiveObject>())
        {
            float amount = Falloff(explosive.transform.position, center, radius, damage);
            if (amount > 0f)
            {
                explosive.Damage(amount);
            }
        }
    }

    static float Falloff(Vector3 position, Vector3 center, float radius, float damage)
    {
        float distance = Vector3.Distance(position, center);
        if (distance >= radius)
        {
            return 0f;
        }
        return damage * (1f - distance / radius);
    }
}
