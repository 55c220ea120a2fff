/*
 * Arrow projectile that removes itself after five seconds and stores its current speed each frame.
 * On entering a trigger it applies its damage to what it hit: enemy-tagged objects with a Stats
 * component also get the arrow direction and the camera position, coin-layer objects are ignored,
 * and breakable-layer objects are damaged through a BreakableObject or, if that is absent, an
 * ExplosiveObject.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour
{
    private const int CoinsLayer = 29;
    private const int BreakableLayer = 30;

    public Vector3 direction;
    public Transform mainCamTransform;
    [SerializeField]
    public float damage = 100f;
    public float headshotDamage = 500f;
    public float velocity;

    Rigidbody rb;
	// Use this for initialization
	void Start ()
    {
        rb = GetComponent<Rigidbody>();
        // Destroy with a delay only schedules removal, so arrows that never hit anything are still
        // cleaned up after 5 seconds.
        Destroy(gameObject, 5f);
	}
	
	// Update is called once per frame
	void Update ()
    {
        velocity = rb.velocity.magnitude;
	}

    void OnTriggerEnter(Collider other)
    {
        Debug.LogFormat("Arrow hit: {0}", other.gameObject.name);

        // Contains matches any tag with "Enemy" anywhere in it, and this check runs first, so it
        // takes precedence over the layer checks below.
        if(other.gameObject.tag.Contains("Enemy"))
        {
            Stats stats = other.gameObject.GetComponent<Stats>();
            if (stats)
            {
                stats.Damage(damage, direction, mainCamTransform.position);
            }
        }
        else if (other.gameObject.layer == CoinsLayer)
        {
            return;
        }
        else if (other.gameObject.layer == BreakableLayer)
        {
            if (other.gameObject.GetComponent<BreakableObject>())
            {
                other.gameObject.GetComponent<BreakableObject>().ApplyDamage(damage);
            }
            else if (other.gameObject.GetComponent<ExplosiveObject>())
            {
                other.gameObject.GetComponent<ExplosiveObject>().Damage(damage);
            }
        }
    }
}
