/*
 * Runs a helicopter enemy's AI as a state machine. Each frame, once SetStartState(true) has been
 * called, AIStates picks FLIGHT, CHASE, ATTACK or SEARCH from the player's distance and
 * visibility, and Controller applies that state. Controller runs a state's one-time setup on entry
 * and drives FlyingMovementController and the shooting coroutines. Named coroutines hold the
 * timing: delayed chasing, delayed searching, alternating attack types and volley cooldowns. They
 * communicate through shared bool flags, so the order in which those flags are set and cleared
 * matters. Ranges are read once from FlyingObjectAttack in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingObjectStatesController : MonoBehaviour
{

  [SerializeField] CubePickupManager cubeManager;
  [Tooltip("The normal amount of cubes is multiplied by this number")]
  [SerializeField] private int numberOfCubes;
  [Tooltip("Seconds to wait for starting chasing the player again after the attack state")]
  [SerializeField] private float secondsToWaitForChase;
  [Tooltip("Seconds to wait for starting searching the player once it was lost")]
  [SerializeField] private float secondsToWaitForSearching;
  [Tooltip("Seconds to wait for stoping the searching mode and start flying normally again")]
  [SerializeField] private float secondsToStopSearching;
  [Tooltip("Seconds to wait for changing between attack types")]
  [SerializeField] float secondsToChangeAttack;
  /// <summary>
  /// Copied from FlyingObjectAttack once in Start, so later changes there are not picked up.
  /// </summary>
  private float listenerRange;
  private float attackRange;
  private float rangeToSearch;
  private int attackType;

  //Routines atributes
  bool startStates, fromAttackToChase, waitToChaseAgain;
  /// <summary>
  /// While true, the next failed aim or close pass may start a search or a return to flight.
  /// Clearing it makes those happen once, and entering ATTACK sets it again.
  /// </summary>
  bool waitToSearch = true;
  bool isSearching;
  bool startSearchState;
  bool startAttackState;
  bool startChaseState;
  /// <summary>
  /// Starts true so that the first FLIGHT frame runs the flight setup.
  /// </summary>
  bool startFlightState = true;
  bool attackChanged;
  public bool isShooting;
  public bool canShoot = true;

  // Raycasts
  private Transform player;
  private RaycastHit hit;

  //States Enum
  private enum ControllerStates {
		FLIGHT,
		CHASE,
    ATTACK,
    SEARCH,
    EXPLODE
	}

  [Tooltip("The current state that the helicopter is")]
  [SerializeField] ControllerStates controllerStates;

  FlyingObjectAttack flyingObjectAttack;
  FlyingMovementController flyingMovementController;
  FlyingObjectDamaged flyingObjectDamaged;

  // Start is called before the first frame update
  void Start() {
    // Flying Movements
    flyingMovementController = GetComponent<FlyingMovementController>();
    player = flyingMovementController.GetPlayer();

    //Atributes
    flyingObjectAttack = GetComponent<FlyingObjectAttack>();
    listenerRange = flyingObjectAttack.GetListenerRange();
    attackRange = flyingObjectAttack.GetAttackRange();
    rangeToSearch = flyingObjectAttack.GetRangeToSearch();

    //Destroy Variables
    flyingObjectDamaged = GetComponent<FlyingObjectDamaged>();
  }

  // Update is called once per frame
  void Update() {
    if (startStates)
    {
      AIStates();
      Controller();
    }
  }

  /// <summary>
  /// Each state of the controller flies and attacks differently.
  /// Movements control
  /// </summary>
  private void AIStates() {

    // distance is the full 3D distance, while distanceFromEnemy ignores height. A helicopter 30
    // units directly above the player has distance 30 and distanceFromEnemy 0.
    float distance = Vector3.Distance(transform.position, player.position);
    Vector3 currentFlyingPosition = new Vector3(transform.position.x, 0, transform.position.z);
    Vector3 playerPosition = new Vector3(player.position.x, 0, player.position.z);
    float distanceFromEnemy = Vector3.Distance(currentFlyingPosition, playerPosition);

    
    // Every branch requires attack type ONE, so while type TWO is active the current state is held
    // unchanged.
    if (distance <= listenerRange && distance > attackRange && attackType == (int) StateVariables.AttackTypes.ONE)
    { //if the player is in the radius to fly towards it (listenerRange) and it is out from the shooting radius (attackRange)
      if (isSearching)
        return;
      else if (fromAttackToChase && waitToChaseAgain)
        StartCoroutine("WaitToChase");
      else if (flyingObjectAttack.IsInSight(player.position))
        controllerStates = ControllerStates.CHASE;
      else
        controllerStates = ControllerStates.FLIGHT;
    }
    else if (distance <= attackRange && distanceFromEnemy > rangeToSearch && attackType == (int)StateVariables.AttackTypes.ONE)
    { //if the player is so close to the monster that just start attacking him
      // If aiming fails inside attack range, WaitToSearch starts only once, because waitToSearch
      // is cleared first.
      if (flyingObjectAttack.AimToPlayer(player.position)) {
        controllerStates = ControllerStates.ATTACK;
      }
      else if (waitToSearch) {
        waitToSearch = false;
        StartCoroutine("WaitToSearch");
      }
    }
    else if (distanceFromEnemy <= rangeToSearch && attackType == (int)StateVariables.AttackTypes.ONE) {
      if (waitToSearch) {
        waitToSearch = false;
        controllerStates = ControllerStates.FLIGHT;
      }
    }
    else if(attackType == (int)StateVariables.AttackTypes.ONE){
      controllerStates = ControllerStates.FLIGHT;
    }
  }

  /// <summary>
  /// Manage what happen with the monster depending in the state
  /// </summary>
  private void Controller() {
    // Each case sets the start flags of the other states to true, so that leaving and later
    // re-entering a state runs its guarded setup again.
    switch (controllerStates) {
      case ControllerStates.FLIGHT:
        //Default
        startSearchState = true;
        startAttackState = true;
        startChaseState = true;
        isShooting = false;

        if (startFlightState) {
          // StopCoroutine with a string name only stops coroutines started by that same name, as
          // all of these are.
          StopCoroutine("StopAttacking"); //Stops the attack

          startFlightState = false;
          StopCoroutine("WaitToChangeAttack");
          flyingMovementController.StartFlightState();
        }
        break;
      case ControllerStates.CHASE:
        //Default
        startFlightState = true;
        startSearchState = true;
        startAttackState = true;
        isShooting = false;

        if (startChaseState) {
          StopCoroutine("StopAttacking"); //Stops the attack

          startChaseState = false;
          StopCoroutine("WaitToChangeAttack");
          flyingMovementController.StartChaseState();
        }
        break;
      case ControllerStates.ATTACK:
        //Default
        startFlightState = true;
        startSearchState = true;
        startChaseState = true;

        // Entering an attack cancels any pending search and returns the waypoints. It also arms a
        // delayed chase and the next search, and starts the attack-type timer through
        // AttackController. The attack then begins at type ONE.
        if (startAttackState) {
          StopCoroutine("WaitToSearch");
          StopCoroutine("StopSearching");
          ReturnWaypointsToParent();
          fromAttackToChase = true;
          waitToChaseAgain = true;
          waitToSearch = true;
          startAttackState = false;
          AttackController();
          attackType = (int)StateVariables.AttackTypes.ONE;
          flyingMovementController.StartAttackState(attackType);
        }

        // canShoot stays false until the running volley has finished, which allows only one
        // StartShooting at a time.
        if (canShoot) {
          canShoot = false;
          StartCoroutine("StartShooting");
        }

        // attackChanged is set by WaitToChangeAttack. Here the movement controller is switched to
        // the new attack type, and waitToSearch is armed again.
        if(attackChanged) {
          attackChanged = false;
          waitToSearch = true;
          flyingMovementController.StartAttackState(attackType);
        }

        break;
      case ControllerStates.SEARCH:
        //Default
        startFlightState = true;
        startAttackState = true;
        startChaseState = true;
        isShooting = false;
        if (startSearchState) {
          StopCoroutine("StopAttacking"); //Stops the attack

          startSearchState = false;
          StopCoroutine("WaitToChangeAttack");
          flyingMovementController.StartSearchState();
        }
        break;
      case ControllerStates.EXPLODE:
        break;
    }
  }

  private void AttackController() {
    // Unity's integer Random.Range excludes its maximum, so the result lies from ONE up to MAX
    // minus one.
    attackType = Random.Range((int)StateVariables.AttackTypes.ONE, (int)StateVariables.AttackTypes.MAX);
    StartCoroutine("WaitToChangeAttack");
  }

  /// <summary>
  /// Destroy everything when the vehicle is dead
  /// </summary>
  private void DestroyVehicle() {
    // Stops the AI and movement, spawns numberOfCubes batches of blocks with the vehicle's
    // material at its position, then destroys the object. A value of zero spawns none.
    startStates = false;
    flyingMovementController.StopEverything();
    Material helicopterMaterial = flyingObjectDamaged.GetVehicleMaterial();
    for(int i=0; i<numberOfCubes; i++)
      cubeManager.SpawnBlocks(transform.position, helicopterMaterial);
    Destroy(gameObject);
  }

  /// <summary>
  /// Method to stop and start the controller script
  /// </summary>
  /// <param name="state"></param>
  public void SetStartState(bool state) {
    startStates = state;
  }

  private IEnumerator WaitToChase() {
    yield return new WaitForSeconds(secondsToWaitForChase);
    fromAttackToChase = false;
    waitToChaseAgain = false;
  }

  private IEnumerator WaitToSearch() {
    // The searching waypoints are parented before the delay. After the delay, isSearching makes
    // AIStates return early from its chase branch, so the search is not overridden.
    flyingMovementController.SetParentToSearchingWaypoints();
    yield return new WaitForSeconds(secondsToWaitForSearching);
    isSearching = true;
    controllerStates = ControllerStates.SEARCH;
    isShooting = false;
    // canShoot is reset and any volley in progress is stopped, so shooting can start fresh on the
    // next attack.
    canShoot = true;
    StopCoroutine("StartShooting");
    StartCoroutine("StopSearching");
  }

  private IEnumerator WaitToChangeAttack() {
    // Loops until it is stopped by FLIGHT, CHASE or SEARCH. It flips ONE to TWO and TWO back to
    // ONE every secondsToChangeAttack. canShoot is restored only on the switch back to ONE.
    while (true) {
      yield return new WaitForSeconds(secondsToChangeAttack);
      attackChanged = true;
      if(attackType == (int)StateVariables.AttackTypes.ONE) {
        attackType = (int)StateVariables.AttackTypes.TWO;
      }
      else if (attackType == (int)StateVariables.AttackTypes.TWO) {
        canShoot = true;
        attackType = (int)StateVariables.AttackTypes.ONE;
      }
    }
  }


  private IEnumerator StopSearching() {
    yield return new WaitForSeconds(secondsToStopSearching);
    // Clearing isSearching lets AIStates choose chase or flight again.
    isSearching = false;
    ReturnWaypointsToParent();
  }

  private IEnumerator StartShooting() {
    int bulletsShot=0;
    // Type ONE fires GetNumberOfBulletsPerFire aimed shots at the player, spaced by GetBulletRate,
    // then waits GetFireRate before re-enabling canShoot. Type TWO uses the "Eight" values and
    // calls Shoot2 without a target.
    if (attackType == (int)StateVariables.AttackTypes.ONE)
    {
      while (bulletsShot < flyingObjectAttack.GetNumberOfBulletsPerFire())
      {
        flyingObjectAttack.Shoot(player.position);
        yield return new WaitForSeconds(flyingObjectAttack.GetBulletRate());
        bulletsShot++;
      }
      yield return new WaitForSeconds(flyingObjectAttack.GetFireRate());
      canShoot = true;
    }
    else if (attackType == (int)StateVariables.AttackTypes.TWO)
    {
      while (bulletsShot < flyingObjectAttack.GetNumberOfBulletsPerFireEight())
      {
        flyingObjectAttack.Shoot2();
        yield return new WaitForSeconds(flyingObjectAttack.GetBulletRateForEight());
        bulletsShot++;
      }
      yield return new WaitForSeconds(flyingObjectAttack.GetFireRateForEight());
      flyingMovementController.SetCanShoot(true);
    }
  }

  /// <summary>
  /// Return waypoints to default parent
  /// </summary>
  private void ReturnWaypointsToParent() {
    flyingMovementController.SetSearchingWaypointsToOriginalParent();
  }

  
}
