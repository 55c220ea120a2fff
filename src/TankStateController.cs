/*
 * Chooses the tank's AI state every frame from its distance to the player, the AttackController's
 * ranges and the shared isSearching and isPlayerLost flags. It also sets the NavMesh stopping
 * distance to match the state. Health is cached here and changes only through CheckHealth; once it
 * is zero or less, the state becomes _Death every frame, overriding any range result.
 */
using UnityEngine;
using UnityEngine.AI;

public class TankStateController : MonoBehaviour
{
    public enum AIStates
    {
        _Initialized,
        _Idle,
        _Attacking,
        _Firing,
        _Searching,
        _Damaged,
        _Death
    }

    public AIStates myAIState;

    public GameObject player;
    private AttackController _attackController;
    private TankDamaged _tankDamaged;
    public NavMeshAgent _agent;
    private float fireRange;
    private float attackRange;
    private float health;
    public bool isSearching = false;
    
    void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        myAIState = AIStates._Initialized;
        _attackController = GetComponent<AttackController>();
        _tankDamaged = GetComponent<TankDamaged>();
        _agent = GetComponent<NavMeshAgent>();
        fireRange = _attackController.GetFireRange();
        attackRange = _attackController.GetAttackRange();
        health = _tankDamaged.GetHealth();
    }

    // Update is called once per frame
    void Update()
    {
        AIInputs();
    }

    public void AIInputs()
    {
        float distancia = Vector3.Distance(player.transform.position, transform.position);
        // The ranges are reread every frame, so changes in AttackController apply at once. Example
        // with fireRange 20 and attackRange 60: distance 30 gives _Attacking, 10 gives _Firing,
        // and 80 gives _Idle unless the player is lost. While isSearching is true, the state is
        // left as it was.
        fireRange = _attackController.GetFireRange();
        attackRange = _attackController.GetAttackRange();
        if (distancia > fireRange && distancia < attackRange && !isSearching)
        {
            myAIState = AIStates._Attacking;
            _agent.stoppingDistance = 45f;
        }
        else if (distancia < fireRange && !isSearching)
        {
            myAIState = AIStates._Firing;
            _agent.stoppingDistance = 45f;
        }
        else if (!_attackController.isPlayerLost && !isSearching)
        {
            myAIState = AIStates._Idle;
            _agent.stoppingDistance = 0f;
        }

        if (health <= 0)
        {
            myAIState = AIStates._Death;
            _agent.Stop();
            _tankDamaged.TankDisabled();
        }
    }
    
    public void CheckHealth(float hp)
    {
        health = hp;
    }
}
