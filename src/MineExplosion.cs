/*
 * A land mine. It goes off when the player or an enemy steps into its trigger, or when a shot
 * hits it, whatever the damage. It goes off once: the effect prefab appears, its AudioSource
 * plays, everything within radius is hurt as by an ExplosiveObject (damage at the centre, nothing
 * at the edge), and the mine is removed removeDelay seconds later.
 */
using UnityEngine;

public class MineExplosion : MonoBehaviour
{
    public float radius = 4f;
    public float damage = 150f;
    public GameObject explosionEffect;
    public float removeDelay = 0.5f;

    private bool exploded;

    public void ApplyDamage(float damage)
    {
        Detonate();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") || other.CompareTag("Enemy"))
        {
            Detonate();
        }
    }

    void Detonate()
    {
        if (exploded)
        {
            return;
        }
        exploded = true;

        ExplosiveObject.Burst(this, explosionEffect);
        ExplosiveObject.AreaDamage(transform.position, radius, damage);

        Destroy(gameObject, removeDelay);
    }
}
