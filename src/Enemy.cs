/*
 * The soldier itself: who it is after (target, the player unless set), where it looks from
 * (eyePointPosition, the ray origin of its shots) and whether it is dead. Its behaviour is run by
 * an EnemyStateMachine, its shots by an EnemyWeapon and its health by Stats (or CharacterDamage).
 * Die, which the kill zones send as a message and the state machine calls when the health runs
 * out, takes it out of the EnemyManager's live enemies at once, bursts it into cubes for the
 * player to collect and removes the body corpseTime seconds later.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public enum State
    {
        Init,
        Idle,
        Roam,
        Follow,
        Attack,
        Dead
    }

    public Transform target;

    // The eyes; without one the eyes are eyeHeight above the enemy's position.
    public Transform eyePoint;
    public float eyeHeight = 1.6f;

    // Seconds the body stays after death.
    public float corpseTime = 3f;

    private Stats stats;
    private bool dead;

    public Vector3 eyePointPosition
    {
        get
        {
            if (eyePoint)
            {
                return eyePoint.position;
            }
            return transform.position + Vector3.up * eyeHeight;
        }
    }

    /// <summary>
    /// True once Die has run, or when the enemy's Stats has no health left.
    /// </summary>
    public bool Dead
    {
        get
        {
            if (dead)
            {
                return true;
            }
            return stats && stats.MaxHealth > 0f && stats.Health <= 0f;
        }
    }

    void Awake()
    {
        stats = GetComponent<Stats>();
    }

    void Start()
    {
        FindTarget();
    }

    /// <summary>
    /// Aims at the player when no target was set: the one registered with Locator, else the
    /// object tagged Player.
    /// </summary>
    public void FindTarget()
    {
        if (target)
        {
            return;
        }

        FPSPlayer player = Locator.Get<FPSPlayer>();
        if (player)
        {
            target = player.transform;
            return;
        }

        GameObject tagged = GameObject.FindWithTag("Player");
        if (tagged)
        {
            target = tagged.transform;
        }
    }

    public void Die()
    {
        if (dead)
        {
            return;
        }
        dead = true;

        EnemyManager manager = Locator.Get<EnemyManager>();
        if (manager)
        {
            manager.Remove(transform);
        }

        DropCubes(gameObject);
        Destroy(gameObject, corpseTime);
    }

    /// <summary>
    /// Bursts body into cubes through the level's CubePickupManager, coloured from the texture
    /// of its first renderer. Nothing drops when the level has no cube manager or the body has no
    /// textured renderer.
    /// </summary>
    public static void DropCubes(GameObject body)
    {
        CubePickupManager cubes = Locator.Get<CubePickupManager>();
        if (!cubes)
        {
            return;
        }

        Renderer skin = body.GetComponentInChildren<Renderer>();
        if (!skin || !skin.sharedMaterial || !(skin.sharedMaterial.mainTexture is Texture2D))
        {
            return;
        }

        cubes.SpawnBlocks(body.transform.position + Vector3.up, skin.sharedMaterial);
    }
}
