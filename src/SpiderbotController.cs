/*
 * Drives an enemy that follows the player on a navmesh and blows up near them. Update runs
 * spiderMotion every frame or, with minimalCalls, once per timeBetweenCalls. spiderMotion calls
 * stateMachine, which picks Idle, Chase or Attack from the squared distance to target and fires
 * the matching animator trigger. The isAttacking flag set there decides whether the agent keeps
 * re-aiming at the target. The first Attack starts the Explode coroutine once, guarded by
 * doItOnce.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class SpiderbotController : MonoBehaviour
{
    private NavMeshAgent agent;
    private Animator animator;
    private ExplosiveObject explosiveObject;
    private Stats stats;

    private enum SpiderState { Idle, Chase, Attack, Dead };
    [SerializeField]
    private Transform target;
    [SerializeField]
    private SpiderState spiderState;

    private bool isAttacking;

    [SerializeField]
    private float distanceToTarget;

    private Coroutine coroutine;

    [SerializeField]
    public bool minimalCalls = true; //Play less often calls

    private float timeBetweenCalls = 0.5f; //Call every 0.5 seconds.
    private float time = 0f;
    
    [SerializeField]
    private float listenRange = 4f;
    [SerializeField]
    private float attackRange = 2f;
    /// <summary>
    /// Makes Explode start only on the first Attack tick, even if the spider leaves and re-enters
    /// attack range.
    /// </summary>
    private bool doItOnce = true;


    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        explosiveObject = GetComponent<ExplosiveObject>();
        stats = GetComponent<Stats>();

        // A target set in the Inspector wins; otherwise the object tagged Player is used.
        if (null == target)
        {
            target = GameObject.FindWithTag("Player").transform;
        }
    }

    void Update()
    {
        if (minimalCalls)
        {
            time += Time.deltaTime;
            if (time >= timeBetweenCalls)
            {
                // Resetting to zero drops any overshoot, so with 0.3 s frames the calls land at
                // 0.6 s and 1.2 s, not every 0.5 s.
                time = 0;
                spiderMotion();
            }
        }
        else
        {
            spiderMotion();
        }
    }

    void spiderMotion()
    {
        stateMachine();
        if (isAttacking)
        {
            // Re-aims at the target's current position on each tick while chasing, since the
            // player keeps moving.
            agent.SetDestination(target.position);
        }

        if (stats.Health <= 0)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    private void stateMachine()
    {
        // Squared distance is compared with squared ranges, which avoids a square root. A player 3
        // units away gives 9, which lies between 4 and 16 for the default ranges, so the state is
        // Chase. At exactly 16 no branch matches and the previous state is kept.
        distanceToTarget = (target.position - transform.position).sqrMagnitude;

        if (distanceToTarget > listenRange * listenRange)
        {
            spiderState = SpiderState.Idle;
        }
        else if (distanceToTarget < listenRange * listenRange && distanceToTarget > attackRange * attackRange)
        {
            spiderState = SpiderState.Chase;
        }
        else if (distanceToTarget <= attackRange * attackRange)
        {
            spiderState = SpiderState.Attack;
        }

        switch (spiderState)
        {
            case SpiderState.Idle:
                var idleState = animator.GetCurrentAnimatorStateInfo(0);
                // Triggers fire only when the animator is not already in that state, so the
                // animation is not restarted on every tick.
                if (!idleState.IsName("Idle"))
                {
                    animator.SetTrigger("Idle");
                    isAttacking = false;
                }
                break;

            case SpiderState.Chase:
                var walkState = animator.GetCurrentAnimatorStateInfo(0);
                if (!walkState.IsName("Walk"))
                {
                    animator.SetTrigger("Walk");
                    isAttacking = true;
                }
                break;

            case SpiderState.Attack:
                var attackState = animator.GetCurrentAnimatorStateInfo(0);
                if (!attackState.IsName("Jump"))
                {
                    animator.SetTrigger("Jump");
                    isAttacking = false;
                    if (doItOnce == true)
                    {
                        doItOnce = false;
                        coroutine = StartCoroutine("Explode");
                    }
                }
                break;

            case SpiderState.Dead:
                break;
        }
    }

    IEnumerator Explode()
    {
        var pointSystem = Locator.Get<PointSystemManager>();
        // The level end is checked after the half-second delay, so a level that ends during the
        // jump means no blast.
        yield return new WaitForSeconds(.5f);
        if (pointSystem.levelEndTriggered == false)
        {
            explosiveObject.Explode();
            yield return new WaitForSeconds(.5f);
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    void OnDrawGizmosSelected()
    {
        //Set gizmo color in the Scene, appears as wire sphere with the color you choose
        Gizmos.color = Color.yellow;
        //Draws sphere with "listenRange" radius
        Gizmos.DrawWireSphere(transform.position, listenRange);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }
}
