/*
 * Moves the helicopter by changing the NavMeshAgent's base offset for height and its destination
 * for patrol. Start begins a takeoff that raises the offset by 0.2 per frame up to
 * takeOffDistanceLimit. It then tells HelicopterSearch and HelicopterSecondaryAttack that it is
 * flying, and patrols the waypoints in a loop from Update. Other components pause and resume the
 * patrol, or drop to distanceToGoDown and climb back, through the public methods.
 * SetupHelicopterMovement fills the waypoints from the scene and sets the tuning values; it must
 * run before Start for the speeds to reach the agent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class HelicopterMovement : MonoBehaviour
{
    private NavMeshAgent navMeshAgent;

    [Header("Helicopter properties")]
    private float takeOffSpeed;
    [SerializeField] private float takeOffDistanceLimit;
    [SerializeField] private float movementSpeed;
    [SerializeField] private float rotationSpeed;

    [Header("Waypoints")]
    [SerializeField] private Transform[] waypointsList;

    [Header("Attack auxiliars")]
    [SerializeField] private float distanceToGoDown;

    [Header("FOR TESTING ONLY")]
    private bool stopMoving = false;
    /// <summary>
    /// Gates the waypoint loop in Update; it is set when takeoff finishes or flying resumes, and
    /// cleared by StopFlying.
    /// </summary>
    private bool startMoving;
    private int waypointsCounter;
    private Vector3 originalPosition;
    private Vector3 flyingPosition;

    private HelicopterAnimations helicopterAnimations;
    private HelicopterSearch helicopterSearch;
    private HelicopterSecondaryAttack helicopterSecondaryAttack;

    // Use this for initialization
    void Start()
    {
        originalPosition = transform.position;

        helicopterAnimations = GetComponent<HelicopterAnimations>();
        helicopterSearch = GetComponent<HelicopterSearch>();
        helicopterSecondaryAttack = GetComponent<HelicopterSecondaryAttack>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        navMeshAgent.speed = movementSpeed;
        navMeshAgent.angularSpeed = rotationSpeed;

        StartTakingOff();
    }

    // Update is called once per frame
    void Update()
    {
        if(startMoving)
        {
            MoveThroughWaypoints();
        }

        if(stopMoving)
        {
            // The flag is a one-shot request, cleared before acting so StopFlying runs once per
            // setting.
            stopMoving = false;
            StopFlying();
        }
    }

    public void StartTakingOff()
    {
        // Started by name so the coroutine can be stopped with StopCoroutine using the same name.
        StartCoroutine("TakeOff");
    }

    public void StopFlying()
    {
        navMeshAgent.Stop();
        startMoving = false;
    }

    public void ContinueFlying()
    {
        // Re-sends the current waypoint instead of advancing, so the patrol resumes toward the
        // point it was heading for when interrupted.
        SetNextWaypoint();
        startMoving = true;
        navMeshAgent.Resume();
    }

    public void GoDownToAttack()
    {
        StartCoroutine("GoDown");
    }

    public void GoUpAgain()
    {
        StartCoroutine("GoUp");
    }

    private void MoveThroughWaypoints()
    {
        // Advances cyclically once the agent reports no distance left; with four waypoints the
        // index goes 0, 1, 2, 3, 0.
        if(navMeshAgent.remainingDistance == 0)
        {
            if(waypointsCounter < waypointsList.Length-1)
            {
                waypointsCounter++;
            }
            else
            {
                waypointsCounter = 0;
            }
            SetNextWaypoint();
        }
    }

    private void SetNextWaypoint()
    {
        navMeshAgent.SetDestination(waypointsList[waypointsCounter].position);
    }

    IEnumerator TakeOff()
    {
        helicopterAnimations.StartBackTilt();

        // With the limit of 24 from setup and a starting offset of 0, the climb takes 120 frames.
        while (navMeshAgent.baseOffset < takeOffDistanceLimit)
        {
            navMeshAgent.baseOffset += 0.2f;
            yield return new WaitForEndOfFrame();
        }

        if(navMeshAgent.baseOffset >= takeOffDistanceLimit)
        {
            flyingPosition = transform.position;
            startMoving = true;
            helicopterAnimations.StopTilts();
            // These calls parent the search waypoints and attack points to the helicopter, so they
            // travel with it until an attack or search detaches them.
            helicopterSearch.StartedToFly();
            helicopterSecondaryAttack.StartedToFly();
            SetNextWaypoint();
            StopCoroutine("TakeOff");
        }
    }

    IEnumerator Land()
    {

        while (navMeshAgent.baseOffset > originalPosition.y)
        {
            navMeshAgent.baseOffset -= 0.2f;
            yield return new WaitForEndOfFrame();
        }

        if (navMeshAgent.baseOffset <= originalPosition.y)
        {
            StopCoroutine("Landing");
        }
    }

    IEnumerator GoDown()
    {
       
        // Lowers by 0.2 per frame; going from the takeoff height of 24 to the attack height of 18
        // takes 30 frames.
        while (navMeshAgent.baseOffset > distanceToGoDown)
        {
            navMeshAgent.baseOffset -= 0.2f;
            yield return new WaitForEndOfFrame();
        }

        if (navMeshAgent.baseOffset <= distanceToGoDown)
        {
            StopCoroutine("GoDown");
        }
    }

    IEnumerator GoUp()
    {

        while (navMeshAgent.baseOffset < takeOffDistanceLimit)
        {
            navMeshAgent.baseOffset += 0.2f;
            yield return new WaitForEndOfFrame();
        }

        if (navMeshAgent.baseOffset >= takeOffDistanceLimit)
        {
            StopCoroutine("GoUp");
        }
    }

    public void SetupHelicopterMovement()
    {
        GameObject helicopterAuxiliarParent = GameObject.Find("HelicopterAuxObjects");
        // GetComponentsInChildren includes the parent itself at index 0, so index 1 is its first
        // child in hierarchy order.
        Transform[] auxiliarTransform = helicopterAuxiliarParent.GetComponentsInChildren<Transform>();
        Transform[] aux1Transforms = auxiliarTransform[1].gameObject.GetComponentsInChildren<Transform>();

        // Index 0 of aux1Transforms is that child itself and is skipped; all of its descendants,
        // nested ones included, become waypoints in hierarchy order.
        waypointsList = new Transform[aux1Transforms.Length - 1];
        for (int i = 0; i < waypointsList.Length; ++i)
        {
            waypointsList[i] = aux1Transforms[i + 1];
        }

        takeOffDistanceLimit = 24f;
        movementSpeed = 10.0f;
        rotationSpeed = 100f;
        distanceToGoDown = 18f;
    }
}
