/*
 * The soldier's behaviour, one set of steps per Enemy.State. A subclass (EnemyStateMachine) calls
 * the steps each frame: the enter step once when a state begins, then its update and transition
 * steps, and the exit step when the transition changed state. Init gathers the parts and moves
 * to Idle. Idle waits a random while, then Roam walks to a random point near where the soldier
 * started. Seeing the target (the player within sightRange) makes it Follow at a run, and within
 * attackRange it stops, turns to the target and fires bursts from its EnemyWeapon, one every
 * burstInterval seconds. A target beyond loseRange is forgotten. When the health runs out it goes
 * to Dead, stops and dies (Enemy.Die). Walking uses the NavMeshAgent on the soldier; a soldier
 * without one stays where it stands and only turns and fires.
 */
using UnityEngine;
using UnityEngine.AI;

public class BaseEnemyStateMachine : MonoBehaviour
{
    public Enemy enemy;
    public Enemy.State state = Enemy.State.Init;

    public float sightRange = 25f;
    public float attackRange = 15f;
    public float loseRange = 35f;

    public FloatRange idleTime = new FloatRange(2f, 5f);
    public float roamRadius = 8f;
    public float maxRoamTime = 10f;
    public float arriveDistance = 0.5f;

    public float walkSpeed = 2f;
    public float runSpeed = 4.5f;
    public float turnSpeed = 360f;

    public float burstInterval = 1.5f;

    // Set when a state begins, so that its enter step runs on the next handler call.
    protected bool enter = true;

    protected NavMeshAgent agent;
    protected EnemyWeapon weapon;
    protected Vector3 home;

    float idleDuration;
    float idleTimer;
    Vector3 roamPoint;
    float roamTimer;
    float nextBurstTime;

    void Awake()
    {
        if (!enemy)
        {
            enemy = GetComponent<Enemy>();
        }
    }

    protected virtual void Init_Enter()
    {
        agent = enemy.GetComponent<NavMeshAgent>();
        weapon = enemy.GetComponentInChildren<EnemyWeapon>();
        home = enemy.transform.position;
        enemy.FindTarget();
        state = Enemy.State.Idle;
    }

    protected virtual void Idle_Enter()
    {
        StopMoving();
        idleTimer = 0f;
        idleDuration = idleTime.Get();
    }

    protected virtual void Idle_Update()
    {
        idleTimer += Time.deltaTime;
    }

    protected virtual void Idle_Transition()
    {
        if (enemy.Dead)
        {
            state = Enemy.State.Dead;
        }
        else if (TargetWithin(sightRange))
        {
            state = Enemy.State.Follow;
        }
        else if (idleTimer >= idleDuration && agent)
        {
            state = Enemy.State.Roam;
        }
    }

    protected virtual void Roam_Enter()
    {
        float angle = Random.Range(0f, 360f);
        float distance = Random.Range(0f, roamRadius);
        roamPoint = home + Quaternion.Euler(0f, angle, 0f) * Vector3.forward * distance;
        roamTimer = 0f;
        MoveTo(roamPoint, walkSpeed);
    }

    protected virtual void Roam_Update()
    {
        roamTimer += Time.deltaTime;
    }

    protected virtual void Roam_Transition()
    {
        if (enemy.Dead)
        {
            state = Enemy.State.Dead;
        }
        else if (TargetWithin(sightRange))
        {
            state = Enemy.State.Follow;
        }
        else if (FlatDistance(enemy.transform.position, roamPoint) <= arriveDistance || roamTimer >= maxRoamTime)
        {
            // Back to Idle on arrival, or after maxRoamTime when the point cannot be reached.
            state = Enemy.State.Idle;
        }
    }

    protected virtual void Roam_Exit()
    {
        StopMoving();
    }

    protected virtual void Follow_Enter()
    {
        MoveTo(enemy.target.position, runSpeed);
    }

    protected virtual void Follow_Update()
    {
        // The target keeps moving, so the destination is renewed every frame.
        if (enemy.target)
        {
            MoveTo(enemy.target.position, runSpeed);
        }
    }

    protected virtual void Follow_Transition()
    {
        if (enemy.Dead)
        {
            state = Enemy.State.Dead;
        }
        else if (!enemy.target || !TargetWithin(loseRange))
        {
            state = Enemy.State.Idle;
        }
        else if (TargetWithin(attackRange))
        {
            state = Enemy.State.Attack;
        }
    }

    protected virtual void Follow_Exit()
    {
        StopMoving();
    }

    protected virtual void Attack_Enter()
    {
        StopMoving();
        nextBurstTime = Time.time;
    }

    protected virtual void Attack_Update()
    {
        if (!enemy.target)
        {
            return;
        }

        FaceTarget();

        // EnemyWeapon finishes a burst on its own once Fire starts it; the next one waits for
        // burstInterval.
        if (weapon && weapon.finishShooting && Time.time >= nextBurstTime)
        {
            weapon.Fire();
            nextBurstTime = Time.time + burstInterval;
        }
    }

    protected virtual void Attack_Transition()
    {
        if (enemy.Dead)
        {
            state = Enemy.State.Dead;
        }
        else if (!enemy.target)
        {
            state = Enemy.State.Idle;
        }
        else if (!TargetWithin(attackRange))
        {
            state = Enemy.State.Follow;
        }
    }

    protected virtual void Attack_Exit()
    {
        // The burst in progress is cut short.
        if (weapon)
        {
            weapon.finishShooting = true;
        }
    }

    protected virtual void Dead_Enter()
    {
        StopMoving();
        if (weapon)
        {
            weapon.finishShooting = true;
            weapon.enabled = false;
        }
        enemy.Die();
    }

    protected virtual void Dead_Update()
    {
        // Nothing to do: the body lies where it fell until Enemy.Die removes it after corpseTime.
    }

    protected virtual void Dead_Exit()
    {
        // Only reached when another script brings the soldier back: it may fire again.
        if (weapon)
        {
            weapon.enabled = true;
        }
    }

    protected bool TargetWithin(float range)
    {
        if (!enemy.target)
        {
            return false;
        }
        return (enemy.target.position - enemy.transform.position).sqrMagnitude <= range * range;
    }

    protected void MoveTo(Vector3 point, float speed)
    {
        if (!agent)
        {
            return;
        }
        // Walking stays on the soldier's own level: a target standing higher (the player's
        // position is the middle of its body) is followed on the ground.
        point.y = enemy.transform.position.y - agent.baseOffset;
        agent.speed = speed;
        agent.SetDestination(point);
        agent.Resume();
    }

    protected void StopMoving()
    {
        if (!agent)
        {
            return;
        }
        agent.Stop();
    }

    // Turns the soldier about the vertical axis toward the target, turnSpeed degrees a second.
    protected void FaceTarget()
    {
        Vector3 direction = enemy.target.position - enemy.transform.position;
        direction.y = 0f;
        if (direction.sqrMagnitude == 0f)
        {
            return;
        }
        Quaternion look = Quaternion.LookRotation(direction);
        enemy.transform.rotation = Quaternion.RotateTowards(enemy.transform.rotation, look, turnSpeed * Time.deltaTime);
    }

    static float FlatDistance(Vector3 a, Vector3 b)
    {
        a.y = 0f;
        b.y = 0f;
        return Vector3.Distance(a, b);
    }
}
