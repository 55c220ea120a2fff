/*
 * Handles a tank projectile's impact. On a collision with a Player it plays the hit sound and
 * applies damage through FPSPlayer. An Enemy instead takes damage equal to its full health through
 * Stats and CharacterDamage. The projectile then spawns an explosion and removes itself; a trigger
 * contact with an Enemy does the same without sound.
 */
using UnityEngine;

public class proyectileController : MonoBehaviour {
    /// <summary>
    /// This is only a default; AttackController sets damage on each projectile it spawns.
    /// </summary>
    public int damage = 15;

    // Added for Tank Sound
    private AudioSource hitSound;
    [SerializeField]private AudioClip sound;

    [SerializeField]
    private GameObject explosionPrefab;

	// Use this for initialization
	void Start () {
        hitSound = GetComponent<AudioSource>();

        GetComponent<BoxCollider>().enabled = true;
        hitSound.clip = sound;
        hitSound.loop = false;
    }
	
    void OnCollisionEnter(Collision col)
    {
        Debug.Log(col.gameObject.tag);
        if (col.gameObject.tag == "Player")
        {
            FPSPlayer player = col.gameObject.GetComponent<FPSPlayer>();
            hitSound.Play();
            if (player) 
            {
                player.ApplyDamage(damage);
            }
            Debug.Log("Player Hit!!");

        }
        if (col.gameObject.tag == "Enemy")
        {
            Debug.Log("NPC Hit!!");
            Stats stats = col.gameObject.GetComponent<Stats>();
            CharacterDamage characterDamage = col.gameObject.GetComponent<CharacterDamage>();
            if (stats)
            {
                // Passing MaxHealth here, and hitPoints below, makes one hit equal to the target's
                // full health.
                stats.Damage(stats.MaxHealth, Vector3.zero, Vector3.zero);
            }
            if (characterDamage)
            {
                characterDamage.ApplyDamage(characterDamage.hitPoints, Vector3.zero, Vector3.zero);
            }

        }
        // ELIMINATED BY HITTING TERRAIN, ETC

        if (col.gameObject.tag != null)
        {
            HitExplosion();
        }

        // Disabling the collider stops further contacts during the 0.5 s before destruction, while
        // the hit sound keeps playing.
        GetComponent<BoxCollider>().enabled = false;
        Destroy(this.gameObject, 0.5f);
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Projectile trigger with: " + other.gameObject.tag);
        if (other.gameObject.tag == "Enemy")
        {
            Debug.Log("NPC Hit!!");
            Stats stats = other.gameObject.GetComponent<Stats>();
            CharacterDamage characterDamage = other.gameObject.GetComponent<CharacterDamage>();
            if (stats)
            {
                stats.Damage(stats.MaxHealth, Vector3.zero, Vector3.zero);
            }
            if (characterDamage)
            {
                characterDamage.ApplyDamage(characterDamage.hitPoints, Vector3.zero, Vector3.zero);
            }
            HitExplosion();
            GetComponent<BoxCollider>().enabled = false;
            Destroy(this.gameObject, 0.5f);
        }
    }

    void HitExplosion()
    {
        GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity);
        // The explosion instance is removed four seconds after it spawns.
        Destroy(explosion, 4);
    }
}
