/*
 * Launches the rigidbody from just above and ahead of a shooter with an impulse toward a target,
 * and keeps it facing along its velocity while in flight. Its first collision with anything
 * outside the NPCs layer decides its fate: hitting the player passes Damage on and destroys it at
 * once, while any other hit freezes it and destroys it after StickTime. Update also destroys it
 * once its age reaches LifeSpan, whatever else has happened.
 */
using System.Collections;
using UnityEngine;

public class ArrowProjectile : MonoBehaviour
{
    private FPSPlayer player;
    public Rigidbody Body;
    public float ShotForce = 1f;
    public float LifeSpan = 5f;
    public float StickTime = 0.75f;
    /// <summary>
    /// Seconds since spawn, counted in Update.
    /// </summary>
    float age;
    bool Hit;
    int Damage = 1;

    // Update is called once per frame
    void Update()
    {
        age += Time.deltaTime;
        if (age >= LifeSpan)
        {
            Destroy(gameObject);
        }
        if (Hit)
        {
            return;
        }
        // Skips aiming while at rest, since a zero velocity has no direction.
        if (Body.velocity.sqrMagnitude != 0f)
        {
            transform.forward = Body.velocity.normalized;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("NPCs"))
        {
            return;
        }
        // Only the first qualifying collision counts, so later contacts while stuck are ignored.
        if (Hit == true)
        {
            return;
        }
        Hit = true;
        if (collision.collider.CompareTag("Player"))
        {
            if (!player)
            {
                player = collision.gameObject.GetComponent<FPSPlayer>();
            }
            if (player)
            {
                player.ApplyDamage(Damage);
            }
            Destroy(gameObject);
        }
        else
        {
            // Kinematic stops physics from moving it, so it stays where it struck.
            Body.isKinematic = true;
            StartCoroutine(Kill());
        }
    }

    private IEnumerator Kill()
    {
        yield return new WaitForSeconds(StickTime);
        Destroy(gameObject);
    }

    public void Fire(NPCAttack Shooter, int damage, Vector3 Target)
    {
        Damage = damage;
        transform.position = Shooter.transform.position + Shooter.transform.up * 1f + Shooter.transform.forward * 1f;
        // The impulse grows with distance: a target 10 units away with ShotForce 1 gives magnitude
        // about 10. This version aims 1.5 units up the shooter's up axis from the target.
        Vector3 force = (Target + Shooter.transform.up * 1.5f - transform.position) * ShotForce;
        Body.AddForce(force, ForceMode.Impulse);
        transform.forward = force.normalized;
    }

    public void Fire(EnemyWeapon Shooter, int damage, Vector3 target)
    {
        Damage = damage;
        transform.position = Shooter.transform.position + Shooter.transform.up * 1f + Shooter.transform.forward * 1f;
        Vector3 force = (target - transform.position) * ShotForce;
        Body.AddForce(force, ForceMode.Impulse);
        transform.forward = force.normalized;
    }
}
