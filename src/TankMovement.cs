/*
 * Moves a NavMesh tank toward a target object, but only once its hull roughly faces that target.
 * IsMoving measures the angle and then either gives the destination to the agent, or halts the
 * agent and lets Update turn the hull each frame. The target is kept in destiny, so the per-frame
 * rotation keeps aiming at the last object passed in. Each call also keeps the TankAIController's
 * idle sound set to its fourth clip and playing.
 */
using UnityEngine;
using UnityEngine.AI;

public class TankMovement : MonoBehaviour
{
    private NavMeshAgent navMAgent;
    private GameObject player;
    private GameObject destiny;

    [Header("Tank Movement Settings.")]
    [SerializeField] private float tankMovementSpeed = 10f;
    [SerializeField] private float tankRotationSpeed = 50f;
    [SerializeField] private float tankRotationSpeed2 = 1f;

    private bool isRotating;
    public bool isChasing;
    private TankAIController _tankAIController;
    private TankStateController _tankStateController;

    void Start()
    {
        navMAgent = GetComponent<NavMeshAgent>();
        navMAgent.speed = tankMovementSpeed;
        navMAgent.angularSpeed = tankRotationSpeed;
        _tankAIController = GetComponent<TankAIController>();
        _tankStateController = GetComponent<TankStateController>();
        player = _tankStateController.player;
    }

    // Update is called once per frame
    void Update()
    {
        if (isRotating)
        {
            IsRotatingForwardToPlayer(destiny);
        }

    }

    public void IsMoving(GameObject destiny)
    {
        this.destiny = destiny;
        // This vector points from the target to the tank, so facing the target gives an angle near
        // 180, not 0. For example, a target straight ahead gives 180 and the agent drives, while a
        // target to the side gives 90 and the tank turns in place.
        Vector3 _relativePos = transform.position - destiny.GetComponent<Transform>().position;
        float angle = Vector3.Angle(transform.forward, _relativePos);
        checkAngle(angle, destiny);
        // The clip is swapped only when it differs and played only when silent, so calling this
        // every frame does not restart the sound.
        if(_tankAIController.idleSound.clip != _tankAIController.audioFX[3])
        {
            _tankAIController.idleSound.clip = _tankAIController.audioFX[3];
        }
        if (!_tankAIController.idleSound.isPlaying)
        {
            _tankAIController.idleSound.Play();
        }
    }

    // Checks the angle of the tank, if it's aproximately 180 stop rotating, in the other case it'll keep rotating till reaches angle 180.
    private void checkAngle(float angle, GameObject destiny)
    {
        // Above 150 degrees the hull is within 30 degrees of facing the target.
        if (Mathf.Abs(angle) > 150f)
        {
            isRotating = false;
            navMAgent.destination = destiny.transform.position;
            navMAgent.Resume();
        }
        else
        {
            navMAgent.Stop();
            isRotating = true;
        }
    }

    // This method is used for the rotation of the forward vector.
    public void IsRotatingForwardToPlayer(GameObject player)
    {
        // Turns only about the vertical axis, by at most tankRotationSpeed2 radians per second;
        // the argument is whatever destiny holds, not necessarily the player.
        Vector3 relativePos = player.transform.position - transform.position;
        relativePos.y = 0;
        Vector3 Lookat = Vector3.RotateTowards(transform.forward, relativePos, tankRotationSpeed2 * Time.deltaTime, 0.5f);
        transform.rotation = Quaternion.LookRotation(Lookat);
    }

    public void setChasing(bool isChasingTo)
    {
        isChasing = isChasingTo;
    }

    public void GoToLastKnownPosition()
    {
        // Uses AttackController's GhostObject2, the same point TankIdle drives toward while
        // searching.
        destiny = GetComponent<AttackController>().GhostObject2.gameObject; 
        IsMoving(destiny);
    }
}
