/*
 * Runs the bombing attack. The helicopter loops over eightMovementPoints while their parent is
 * moved onto the player each frame, so the path follows the player. A coroutine meanwhile drops
 * two pooled bombs and plays the drop sound every rateToDropBombs seconds. Outside an attack the
 * points are parented to the helicopter; StartAttack places their parent at the player and
 * reparents the points to it, keeping world positions, and StopAttack hands them back.
 * SetUpHelicopterSecondaryAttack finds the points, the parent and the bomb spawn transforms by
 * name, and sets a three-second drop interval.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class HelicopterSecondaryAttack : MonoBehaviour
{
    [SerializeField] private Transform[] eightMovementPoints;
    [SerializeField] private Transform auxiliarParentTransform;
    [SerializeField] private Transform[] bombInstantiators;
    [SerializeField] private float rateToDropBombs;
    private Transform playerTransform;
    private NavMeshAgent navMeshAgent;
    private BulletPooling bulletPooling;
    private HelicopterSoundManager helicopterSoundManager;

    private int pointsCounter;
    private bool startSecondaryAttack;

    // Use this for initialization
    void Start()
    {
        helicopterSoundManager = GetComponent<HelicopterSoundManager>();
        playerTransform = GetComponent<HelicopterChase>().GetPlayerTransform();
        bulletPooling = GetComponent<BulletPooling>();
        navMeshAgent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if(startSecondaryAttack)
        {
            MoveThroughPoints();
            SetPointsToPlayer();
        }
    }

    private void SetPointsToPlayer()
    {
        // Moving the parent drags every attached point with it, which keeps the pattern's offsets
        // from the player.
        auxiliarParentTransform.position = playerTransform.position;
    }

    private void MoveThroughPoints()
    {
        // The 5-unit margin advances before the agent stops on a point; the index wraps to 0 after
        // the last point.
        if (navMeshAgent.remainingDistance <= 5.0f)
        {
            if (pointsCounter < eightMovementPoints.Length-1)
            {
                pointsCounter++;
            }
            else
            {
                pointsCounter = 0;
            }
            SetNextWaypoint();
        }
    }

    private void SetNextWaypoint()
    {
        navMeshAgent.SetDestination(eightMovementPoints[pointsCounter].position);
    }

    private void DropBombs()
    {
        // The pool can return null, in which case that bomb is skipped. This method reads
        // bombInstantiators[0] and [1], so setup must have found at least two spawn transforms.
        var bomb = bulletPooling.GetBomb();
        if(bomb != null)
        {
            bomb.transform.position = bombInstantiators[0].position;
            bomb.transform.rotation = bombInstantiators[0].rotation;
            bomb.SetActive(true);
        }

        var bomb2 = bulletPooling.GetBomb();
        if (bomb2 != null)
        {
            bomb2.transform.position = bombInstantiators[1].position;
            bomb2.transform.rotation = bombInstantiators[1].rotation;
            bomb2.SetActive(true);
        }
        
    }

    IEnumerator StartShooting()
    {
        while(true)
        {
            // Drops bombs and plays the sound at once on start, then every rateToDropBombs
            // seconds; the effect sound is stopped just before each following drop.
            DropBombs();
            helicopterSoundManager.PlayDroppingBombSound();
            yield return new WaitForSeconds(rateToDropBombs);
            helicopterSoundManager.StopFxSound();
        }
    }

    public void StartedToFly()
    {
        SetPointsAsChildren();
    }

    public void StartAttack()
    {
        RemovePoints();
        SetNextWaypoint();
        startSecondaryAttack = true;
        navMeshAgent.Resume();
        // Started by name so StopAttack can stop it using the same name.
        StartCoroutine("StartShooting");
    }

    public void StopAttack()
    {
        startSecondaryAttack = false;
        // Halts the agent; ContinueFlying and StartSearching call Resume to move it again.
        navMeshAgent.Stop();
        SetPointsAsChildren();
        StopCoroutine("StartShooting");
    }

    private void SetPointsAsChildren()
    {
        for (int i = 0; i < eightMovementPoints.Length; ++i)
        {
            eightMovementPoints[i].SetParent(transform, true);
        }
    }

    private void RemovePoints()
    {
        // Placing the parent on the player before reparenting keeps the points' current layout
        // around the helicopter, but from now on that layout moves with the player.
        auxiliarParentTransform.position = playerTransform.position;

        for (int i = 0; i < eightMovementPoints.Length; ++i)
        {
            eightMovementPoints[i].SetParent(auxiliarParentTransform, true);
        }
    }

    public void SetUpHelicopterSecondaryAttack()
    {
        GameObject helicopterAuxiliarParent = GameObject.Find("HelicopterAuxObjects");
        // The result includes HelicopterAuxObjects itself. Points are matched by the
        // "EightAttackPoint" substring in hierarchy order, with one pass to count and one to fill.
        Transform[] auxiliarTransform = helicopterAuxiliarParent.GetComponentsInChildren<Transform>();

        int eightPointsCounter = 0;
        int count = 0;
        for (int i = 0; i < auxiliarTransform.Length; ++i)
        {
            if (auxiliarTransform[i].name.Contains("EightAttackPoint"))
            {
                count++;
            }
        }
        eightMovementPoints = new Transform[count];
        for (int i = 0; i < auxiliarTransform.Length; ++i)
        {
            if (auxiliarTransform[i].name.Contains("EightAttackPoint"))
            {
                eightMovementPoints[eightPointsCounter] = auxiliarTransform[i];
                eightPointsCounter++;
            }
        }

        auxiliarParentTransform = GameObject.Find("AuxiliarParentObject").transform;

        // Searches the helicopter's own hierarchy, the helicopter itself included, for spawn
        // transforms; eightPointsCounter is reused as the fill index.
        Transform[] childrentTransform = GetComponentsInChildren<Transform>();
        int instantiatorCounter = 0;
        for (int i = 0; i < childrentTransform.Length; ++i)
        {
            if (childrentTransform[i].name.Contains("BombInstantiator"))
            {
                instantiatorCounter++;
            }
        }

        bombInstantiators = new Transform[instantiatorCounter];
        eightPointsCounter = 0;
        for (int i = 0; i < childrentTransform.Length; ++i)
        {
            if (childrentTransform[i].name.Contains("BombInstantiator"))
            {
                bombInstantiators[eightPointsCounter] = childrentTransform[i];
                eightPointsCounter++;
            }
        }

        rateToDropBombs = 3.0f;
    }
}
