/*
 * Runs the helicopter's attack state. While active, each frame it yaws the helicopter toward the
 * player, aims a turret point at the player and raycasts to test line of sight. Seeing the player
 * sets the gun's pitch and cancels a pending search countdown. Losing sight after having seen the
 * player starts a coroutine that calls FromAttackToSearch after secondsToStartSearching.
 * StartAttackingMode and StopAttackingMode enter and leave the state: they move the helicopter
 * down or up, start or undo the tilt, and start or stop one burst of pooled bullets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelicopterAttack : MonoBehaviour
{
  [SerializeField]
  LayerMask layerMask;

  [Header ("Turret gun properties")]
  [SerializeField]
  Transform turretPointTransform;
  [SerializeField]
  Transform turretGunTransform;
  [SerializeField]
  float minimumTurretRotation;
  [SerializeField]
  float maximumTurretRotation;
  [SerializeField]
  float heightOffset;

  [Header ("Shooting normal attack")]
  [SerializeField]
  Transform bulletInstantiationTransform;
  [SerializeField]
  Transform ghostObject;
  [SerializeField]
  float inaccuracyDegree;
  [SerializeField]
  float rateBetweenBullets;
  [SerializeField]
  float rateBetweenShots;
  [SerializeField]
  float numberOfBulletsPerShot;

  [Header ("Stop attacking state")]
  [SerializeField]
  float secondsToStartSearching;

  HelicopterStatesController helicopterStates;
  HelicopterMovement helicopterMovement;
  HelicopterChase helicopterChase;
  HelicopterAnimations helicopterAnimations;
  HelicopterSoundManager helicopterSoundManager;
  BulletPooling bulletPooling;
  Transform playerTransform;
  /// <summary>
  /// Used by PlayerIsInSight; Shoot declares its own local.
  /// </summary>
  RaycastHit hit;
  /// <summary>
  /// Taken from the state controller's chasing distance, so attack and chase rays share one range.
  /// </summary>
  float attackDistance;
  bool checkForPlayerInSight;
  /// <summary>
  /// True after the player has been seen and until sight is lost, so the countdown is stopped or
  /// started once per change rather than every frame.
  /// </summary>
  bool waitStarted;
  bool playerInSight;

  public bool PlayerInSight {
    get { return playerInSight; }
  }

  void Start()
  {
    helicopterStates = GetComponent<HelicopterStatesController> ();
    helicopterMovement = GetComponent<HelicopterMovement> ();
    helicopterChase = GetComponent<HelicopterChase> ();
    attackDistance = GetComponent<HelicopterStatesController> ().GetChasingDistance ();
    helicopterSoundManager = GetComponent<HelicopterSoundManager> ();
    helicopterAnimations = GetComponent<HelicopterAnimations> ();
    bulletPooling = GetComponent<BulletPooling> ();
    playerTransform = helicopterChase.GetPlayerTransform ();
  }

  void Update()
  {
    if (checkForPlayerInSight) {
      playerTransform = helicopterChase.GetPlayerTransform ();
      RotateTowardsPlayer ();
      PlayerIsInSight ();
    }
  }

  void RotateTowardsPlayer()
  {
    Vector3 relativePos = (playerTransform.position - transform.position);
    // Zeroing y keeps the turn to yaw only.
    relativePos.y = 0;

    Quaternion rotation = Quaternion.LookRotation (relativePos);
    // With t = deltaTime * 10 each frame closes about a sixth of the remaining angle at 60 fps.
    transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 10f);

  }

  void PlayerIsInSight()
  {
    Vector3 vectorBetweenPlayerAndTurret = playerTransform.position - turretPointTransform.position;
    // Computed before LookAt, so the ray turns at most 10 * deltaTime radians from last frame's
    // aim toward the player.
    Vector3 forward = Vector3.RotateTowards (turretPointTransform.forward, vectorBetweenPlayerAndTurret, 10 * Time.deltaTime, 0.5f);

    turretPointTransform.LookAt (playerTransform.position);
    Debug.DrawRay (turretPointTransform.transform.position, forward * attackDistance, Color.red);

    // A ray that hits nothing within attackDistance leaves playerInSight and the countdown
    // unchanged.
    if (Physics.Raycast (turretPointTransform.transform.position, forward, out hit, attackDistance, layerMask)) {
      if (hit.collider.CompareTag ("Player")) {
        playerInSight = true;
        if (!waitStarted) {
          waitStarted = true;
          StopCoroutine ("ChangeToSearchMode");
        }
        RotateTurretAndShoot ();
      } else {
        playerInSight = false;
        if (waitStarted) {
          waitStarted = false;
          StartCoroutine ("ChangeToSearchMode");
        }
      }
    }
  }

  void RotateTurretAndShoot()
  {
    float deltaTurretGunY;

  // Positive when the helicopter is above the player's height plus heightOffset.
  deltaTurretGunY = transform.position.y - (playerTransform.position.y + heightOffset);

    float distance = Vector3.Distance (new Vector3 (transform.position.x, 0, transform.position.z), new Vector3 (playerTransform.position.x, 0, playerTransform.position.z));

    // Gives the downward angle to the player: 10 units above at 20 units away gives atan(0.5),
    // about 26.6 degrees, inside the default 5 to 30 clamp.
    float tangentAngle = Mathf.Atan (deltaTurretGunY / distance);

    float angle = 180 * tangentAngle / Mathf.PI;




    angle = Mathf.Clamp (angle, minimumTurretRotation, maximumTurretRotation);

    // Only the gun's local pitch is set; its y and z are kept.
    turretGunTransform.localEulerAngles = new Vector3 (angle, turretGunTransform.localEulerAngles.y, turretGunTransform.localEulerAngles.z);

  }

  void Shoot()
  {
    Vector3 playerTargetVector = playerTransform.position - bulletInstantiationTransform.position;

    float distance = Vector3.Distance (playerTransform.position, transform.position);

    // inaccuracyY is the spread at the player's distance: 2 degrees at 50 units gives 50 *
    // tan(2°), about 1.75.
    float inaccuracyRadians = (inaccuracyDegree * Mathf.PI / 180);
    float inaccuracyY = distance * Mathf.Tan (inaccuracyRadians);
    Vector3 newPosition = playerTransform.position;


    // The int overload returns -1, 0 or 1, so x and y are each offset by exactly -inaccuracyY, 0
    // or +inaccuracyY; the default inaccuracyDegree of 0 gives no offset.
    Vector3 positionOffset = new Vector3 (inaccuracyY * Random.Range (-1, 2), inaccuracyY * Random.Range (-1, 2), 0);
    newPosition += positionOffset;

    // The ghost object marks the aim point so the muzzle can LookAt it and pass that rotation to
    // the bullet.
    ghostObject.position = newPosition;
    ghostObject.LookAt (transform);

    Vector3 helper = ghostObject.localPosition;

    bulletInstantiationTransform.LookAt (ghostObject);

    Vector3 ray = newPosition - bulletInstantiationTransform.position;
    Debug.DrawRay (bulletInstantiationTransform.position, ray * attackDistance, Color.yellow);
    RaycastHit hit;

    // A bullet is spawned only when the ray toward the offset point hits the Player tag, so an
    // offset that misses spawns nothing.
    if (Physics.Raycast (bulletInstantiationTransform.position, ray, out hit, attackDistance, layerMask)) {
      if (hit.collider.CompareTag ("Player")) {
        
        GameObject bullet = bulletPooling.GetBullet ();

        // The pool can return null, and then nothing is spawned.
        if (bullet != null) {
        bullet.transform.position = bulletInstantiationTransform.position;
        bullet.transform.rotation = bulletInstantiationTransform.rotation;
        bullet.SetActive (true);
        }
      }
    }


  }

  IEnumerator ChangeToSearchMode()
  {
    yield return new WaitForSeconds (secondsToStartSearching);
    helicopterStates.FromAttackToSearch ();

  }

  /// <summary>
  /// Runs Shots for up to rateBetweenShots seconds; with the defaults, 10 bullets at 0.2 s take
  /// about 2 s, so the burst ends well inside the 5 s window.
  /// </summary>
  IEnumerator StartShooting()
  {
    StartCoroutine ("Shots");
    yield return new WaitForSeconds (rateBetweenShots);
    StopCoroutine ("Shots");
  }

  IEnumerator Shots()
  {
    for (int i = 0; i < numberOfBulletsPerShot; i++) {
      Shoot ();
      helicopterSoundManager.PlayShootingSound ();
      yield return new WaitForSeconds (rateBetweenBullets);
    }
    // Reached only when the burst completes; stopping Shots early skips it.
    helicopterSoundManager.StopFxSound ();
  }

  public void StartAttackingMode()
  {
    checkForPlayerInSight = true;
    helicopterMovement.GoDownToAttack ();
    helicopterAnimations.StartFrontTilt ();
    StartCoroutine ("StartShooting");

  }

  public void StopAttackingMode()
  {
    checkForPlayerInSight = false;
    helicopterMovement.GoUpAgain ();
    helicopterAnimations.StopTilts ();
    StopCoroutine ("StartShooting");
    // Shots runs as its own coroutine and would outlive StartShooting, so both are stopped.
    StopCoroutine ("Shots");
  }

  public Transform GetTurretPointTransform()
  {
    return turretPointTransform;
  }

  /// <summary>
  /// Code defaults, plus a name lookup for the ghost object.
  /// </summary>
  public void SetUpHelicopterAttack()
  {
    minimumTurretRotation = 5;
    maximumTurretRotation = 30;
    heightOffset = 0;
    ghostObject = GameObject.Find ("GhostObject").transform;
    inaccuracyDegree = 0;
    rateBetweenBullets = 0.2f;
    rateBetweenShots = 5;
    numberOfBulletsPerShot = 10;
    secondsToStartSearching = 5;
  }
}
