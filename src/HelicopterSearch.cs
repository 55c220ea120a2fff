/*
 * Runs the helicopter's search phase. While it is active, it patrols the searching waypoints and
 * each frame casts a ray from the turret point toward the player. The state controller switches to
 * chase when the ray hits an object tagged Player, and back to flying after
 * secondsToStopSearching. Between searches the waypoints are parented to the helicopter, so the
 * pattern travels with it. StartSearching moves them back under their own parent, keeping their
 * world positions, which fixes the pattern around the spot where the helicopter is at that moment.
 * SetUpHelicopterSearch finds the waypoints and that parent in the scene by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class HelicopterSearch : MonoBehaviour
{
    [SerializeField] private Transform[] searchingWaypointsList;
    [SerializeField] private Transform searchingWaypointsParentTransform;
    [SerializeField] private LayerMask layerMask;
    [SerializeField] private float secondsToStopSearching;
    private HelicopterStatesController helicopterStates;
    private NavMeshAgent navMeshAgent;
    private Transform playerTransform;
    private Transform turretPointTransform;
    RaycastHit hit;

    //Parameters
    private float chaseDistance;

    private int waypointsCounter;
    /// <summary>
    /// Gates the patrol and line-of-sight check in Update; StartSearching sets it and StopSearching
    /// clears it.
    /// </summary>
    private bool startFlying;

    // Use this for initialization
    void Start()
    {
        helicopterStates = GetComponent<HelicopterStatesController>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        playerTransform = GetComponent<HelicopterChase>().GetPlayerTransform();
        turretPointTransform = GetComponent<HelicopterAttack>().GetTurretPointTransform();
        chaseDistance = GetComponent<HelicopterStatesController>().GetChasingDistance();
    }

    // Update is called once per frame
    void Update()
    {
	    if(startFlying)
        {
            MoveThroughWaypoints();
            PlayerIsInSight();
        }

        
    }

    void PlayerIsInSight()
    {
        Vector3 dir = playerTransform.position - turretPointTransform.position;
        // Turns the turret point's current forward toward the player by at most 10 radians per
        // second. The LookAt below then aims the turret, so the next frame's turn starts from the
        // player direction.
        Vector3 newDir = Vector3.RotateTowards(turretPointTransform.forward, dir, 10.0f * Time.deltaTime, 0.5f);
        turretPointTransform.LookAt(playerTransform.position);
        Debug.DrawRay(turretPointTransform.transform.position, newDir * chaseDistance, Color.magenta);

        // Only colliders in layerMask within chaseDistance count, so an obstacle that is hit first
        // hides the player.
        if (Physics.Raycast(turretPointTransform.transform.position, newDir, out hit, chaseDistance, layerMask))
        {
            Debug.Log(hit.collider.tag);
            if (hit.collider.CompareTag("Player"))
            {
                helicopterStates.FromSearchToChase();
            }
        }
    }

    private void MoveThroughWaypoints()
    {
        // The 10-unit arrival margin lets the agent switch to the next point before it stops on
        // the current one.
        if (navMeshAgent.remainingDistance <= 10.0f)
        {
            if (waypointsCounter < searchingWaypointsList.Length - 1)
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
        navMeshAgent.SetDestination(searchingWaypointsList[waypointsCounter].position);
        // Resume is needed because StopSearching halted the agent.
        navMeshAgent.Resume();
        Debug.Log("Destination: " + navMeshAgent.destination);
    }

    IEnumerator StopSearchingByTime()
    {
        yield return new WaitForSeconds(secondsToStopSearching);
        helicopterStates.FromSearchToFly();
    }

    public void StartedToFly()
    {
        SetWaypointsAsChildren();
    }

    public void StartSearching()
    {
        // Reparenting with world positions kept freezes the pattern at the helicopter's current
        // location before the first destination is picked.
        RemoveWaypoints();
        SetNextWaypoint();
        startFlying = true;
        navMeshAgent.Resume();
        // Started by name so StopSearching can cancel the timeout using the same name.
        StartCoroutine("StopSearchingByTime");
    }

    public void StopSearching()
    {
        SetWaypointsAsChildren();
        navMeshAgent.Stop();
        startFlying = false;
        StopCoroutine("StopSearchingByTime");
    }

    private void SetWaypointsAsChildren()
    {
        for (int i = 0; i < searchingWaypointsList.Length; ++i)
        {
            searchingWaypointsList[i].SetParent(transform, true);
        }
    }

    private void RemoveWaypoints()
    {
        for (int i = 0; i < searchingWaypointsList.Length; ++i)
        {
            searchingWaypointsList[i].SetParent(searchingWaypointsParentTransform, true);
        }
    }

    public void SetUpHelicopterSearch()
    {
        GameObject helicopterAuxiliarParent = GameObject.Find("HelicopterAuxObjects");
        Transform[] auxiliarTransform = helicopterAuxiliarParent.GetComponentsInChildren<Transform>();
        int counter = 0;
        for (int i = 0; i < auxiliarTransform.Length; ++i)
        {
            // "SearchingWaypointsParent" also contains the searched text, so it is excluded from
            // the count and stored separately below. Example: the parent plus three waypoints give
            // four name matches and an array of three.
            if(auxiliarTransform[i].name.Contains("SearchingWaypoint") && auxiliarTransform[i].name != "SearchingWaypointsParent")
            {
                counter++;
            }
        }
        searchingWaypointsList = new Transform[counter];
        int searchWaypointCounter = 0;
        for (int i = 0; i < auxiliarTransform.Length; ++i)
        {
            if (auxiliarTransform[i].name.Contains("SearchingWaypoint"))
            {
                if (auxiliarTransform[i].name == "SearchingWaypointsParent")
                {
                    searchingWaypointsParentTransform = auxiliarTransform[i];
                }
                else
                {
                    searchingWaypointsList[searchWaypointCounter] = auxiliarTransform[i];
                    searchWaypointCounter++;
                }
            }
        }

        secondsToStopSearching = 15f;
    }
}
