/*
 * Runs the tank's per-frame state machine. Start caches the sibling TankStateController, TankIdle,
 * AttackController and TankMovement and starts the looping idle sound. Update dispatches on
 * TankStateController.myAIState to those components. Within this switch only _Initialized changes
 * the state; other transitions, such as AttackController's move to _Searching, are made by the
 * called components.
 */
using UnityEngine;

public class TankAIController : MonoBehaviour
{
    [HideInInspector]
    public TankStateController _tankStateController;
    [HideInInspector]
    public TankIdle _tankIdle;
    [HideInInspector]
    public AttackController _attackController;
    [HideInInspector]
    public TankMovement _tankMovement;
    private GameObject player;
    public AudioClip[] audioFX;
    public AudioSource idleSound;

    public CubePickupManager CubeManager;
    private MeshRenderer meshRenderer;

    void Start()
    {
        _tankStateController = GetComponent<TankStateController>();
        _tankIdle = GetComponent<TankIdle>();
        _attackController = GetComponent<AttackController>();
        _tankMovement = GetComponent<TankMovement>();
        idleSound = GetComponent<AudioSource>();

        idleSound.clip = audioFX[0];
        idleSound.loop = true;

        idleSound.Play();

        // May still be null here; ActionsController then looks up the player by tag each frame
        // until it is found.
        player = _tankStateController.player;
        meshRenderer = transform.GetChild(0).GetComponent<MeshRenderer>();
    }

    void Update()
    {
        ActionsController();
    }

    public void ActionsController()
    {
        if (null == player)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }
        
        switch (_tankStateController.myAIState)
        {      
            case TankStateController.AIStates._Initialized:
                {
                    _tankStateController.myAIState = TankStateController.AIStates._Idle;
                }
                break;
            case TankStateController.AIStates._Idle:
                {
                    
                    _tankIdle.IsAIIdle();
                    _attackController.StopTurretSound();
                    // Cancels any pending lost timer each frame, so an idle tank never reaches
                    // _Searching through that timer.
                    _attackController.SetLostFalse();
                }
                break;
            case TankStateController.AIStates._Attacking:
                {
                    
                    _attackController.IsAiming(player);
                    _tankMovement.IsMoving(player);
                    _attackController.SetLostFalse();
                }
                break;
            // Unlike _Attacking, this state doesn't call SetLostFalse, so a lost timer started by
            // FireProjectile keeps counting.
            case TankStateController.AIStates._Firing:
                {
                    _attackController.IsAiming(player);
                    _attackController.FireProjectile(player);
                    SetNotMovingSound();
                }
                break;
            case TankStateController.AIStates._Searching:
                {
                    _tankIdle.IsAISearching();
                    // A zero stopping distance makes the agent go all the way to its destination
                    // instead of halting short of it.
                    _tankStateController._agent.stoppingDistance = 0f;
                }
                break;
            case TankStateController.AIStates._Damaged:
                {

                }
                break;		
            case TankStateController.AIStates._Death:
                {
                    // Spawns blocks one unit above the tank using the body's material, then
                    // disables this component so Update stops and the spawn happens once.
                    CubeManager.SpawnBlocks(transform.position + Vector3.up * 1, meshRenderer.material);
                    enabled = false;
                }
                break;
        }
    }

    /// <summary>
    /// Puts the idle clip back on idleSound if another clip was set, and restarts it if stopped;
    /// called each frame while firing.
    /// </summary>
    private void SetNotMovingSound()
    {
        if (idleSound.clip != audioFX[0])
        {
            idleSound.clip = audioFX[0];
        }

        if (!idleSound.isPlaying)
        {
            
            idleSound.Play();
        }        
    }
}
