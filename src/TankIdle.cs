/*
 * Drives a tank's patrol and search behaviour. While idle, it heads for one of the serialized
 * waypoints and swings its turret head around. While searching, it drives to the
 * AttackController's GhostObject2 until it arrives or ten seconds pass. Movement goes through
 * TankAIController's TankMovement. A search ends by clearing the shared isSearching and
 * isPlayerLost flags and setting TankStateController's state to _Idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TankIdle : MonoBehaviour
{
    private NavMeshAgent _agent;
    private TankAIController _tankAIController;
    private AttackController _attackController;
    private TankStateController _tankStateController;

    [SerializeField]
    private Transform[] wayPoints;
    private int lastIndex;
    private Transform _tankHead;

    
    void Start()
    {
        _tankAIController = GetComponent<TankAIController>();
        _tankStateController = GetComponent<TankStateController>();
        _attackController = GetComponent<AttackController>();
        _agent = _tankStateController._agent;
        _tankHead = _attackController.head.GetComponent<Transform>();
        lastIndex = 0;
    }

    public void IsAIIdle()
    {
        ChooseWayPoint();
        IsNotAiming();
    }

    public void ChooseWayPoint()
    {
        // A new random waypoint is drawn only once the tank is within 5 units of the current one,
        // and any index can be drawn, including the current one.
        if (Vector3.Distance(transform.position, wayPoints[lastIndex].position) < 5f)
        {
            lastIndex = Random.Range(0, wayPoints.Length);
        }
        _tankAIController._tankMovement.IsMoving(wayPoints[lastIndex].gameObject);
    }

    /// <summary>
    /// Stops a second ReturnToIdle timer from starting while one is already pending.
    /// </summary>
    bool waitingToFoundTarget = false;

    public void IsAISearching()
    {
        _tankAIController._tankMovement.IsMoving(_attackController.GhostObject2.gameObject);
        float distance = Vector3.Distance(_attackController.GhostObject2.gameObject.transform.position, transform.position);
        // Arriving within 4 units ends the search at once and stops the timer started below.
        if (distance < 4f)
        {
            _tankAIController._tankStateController.isSearching = false;
            _attackController.isPlayerLost = false;
            _tankAIController._tankStateController.myAIState = TankStateController.AIStates._Idle;
            StopCoroutine("ReturnToIdle");
            waitingToFoundTarget = false;
        }
        else if (waitingToFoundTarget == false)
        {
            waitingToFoundTarget = true;
            // The coroutine is started by name, so this string must match the method name exactly.
            StartCoroutine("ReturnToIdle");
        }
    }

    IEnumerator ReturnToIdle()
    {
        yield return new WaitForSeconds(10);
        _tankAIController._tankStateController.isSearching = false;
        _attackController.isPlayerLost = false;
        _tankAIController._tankStateController.myAIState = TankStateController.AIStates._Idle;
        waitingToFoundTarget = false;
    }

    public void IsNotAiming()
    {
        // Direction from the head to the tank's own origin, flattened onto the ground plane;
        // RotateTowards turns the head toward it by at most 8 radians per second.
        Vector3 relativePos = transform.position - _tankHead.position;
        relativePos.y = 0;
        Vector3 newDir = Vector3.RotateTowards(_tankHead.forward, relativePos, 8 * Time.deltaTime, 0.5f);
        _tankHead.rotation = Quaternion.LookRotation(newDir);
    }
}
