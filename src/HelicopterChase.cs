/*
 * Chases the player with a NavMeshAgent. StartChasing points the agent at the player and resumes
 * it, and from then Update re-targets the player's position every frame and raycasts from the
 * turret point. A ray that hits something not tagged Player within chaseDistance asks
 * HelicopterStatesController to go from chase back to fly. StopChasing halts both the agent and
 * the per-frame work.
 */
using UnityEngine;
using UnityEngine.AI;

public class HelicopterChase : MonoBehaviour
{
  [SerializeField]
  Transform playerTransform;

  [SerializeField]
  LayerMask layerMask;

  HelicopterStatesController helicopterStates;
  Transform turretPointTransform;
  NavMeshAgent navMeshAgent;



  RaycastHit hit;
  float chaseDistance;
  bool startChasing;

  void Start()
  {
    helicopterStates = GetComponent<HelicopterStatesController> ();
    // The turret point belongs to HelicopterAttack, which also reorients it with LookAt.
    turretPointTransform = GetComponent<HelicopterAttack> ().GetTurretPointTransform ();
    chaseDistance = helicopterStates.GetChasingDistance ();
    navMeshAgent = GetComponent<NavMeshAgent> ();
  }

  void Update()
  {
    if (startChasing) {
      PlayerIsInSight ();
      ChasePlayer ();
    }
  }

  void PlayerIsInSight()
  {
    Vector3 vectorBetweenPlayerAndTurret = playerTransform.position - turretPointTransform.position;
    Vector3 forward = Vector3.RotateTowards (turretPointTransform.forward, vectorBetweenPlayerAndTurret, 10 * Time.deltaTime, 0.5f);

    turretPointTransform.LookAt (playerTransform.position);
    Debug.DrawRay (turretPointTransform.transform.position, forward * chaseDistance, Color.magenta);

    if (Physics.Raycast (turretPointTransform.transform.position, forward, out hit, chaseDistance, layerMask)) {
      // A ray that hits nothing keeps the chase going; only a blocking hit that is not the player
      // ends it.
      if (!hit.collider.CompareTag ("Player")) {
        helicopterStates.FromChaseToFly ();
      }
    }
  }

  void ChasePlayer()
  {
    navMeshAgent.SetDestination (playerTransform.position);
  }

  public void StartChasing()
  {
    navMeshAgent.SetDestination (playerTransform.position);

    navMeshAgent.Resume ();
    startChasing = true;
  }

  public void StopChasing()
  {
    startChasing = false;
    navMeshAgent.Stop ();
  }

  public Transform GetPlayerTransform()
  {
    return playerTransform;
  }

  public void SetUpHelicopterchase()
  {
    // Name lookup that replaces any Inspector assignment.
    playerTransform = GameObject.Find ("FPS Player").transform;
  }
}
