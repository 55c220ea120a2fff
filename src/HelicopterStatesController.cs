/*
 * Drives an enemy helicopter as a state machine that runs every frame in two steps.
 * StatesController picks FLYING, CHASING or ATTACKING from the squared distance to the player. It
 * stays out of the way while SEARCHING or while the secondary weapon is active. StatesMachine then
 * runs the entry actions of the current state once per transition, stopping the other behaviour
 * components and starting the chosen one. Other scripts force transitions through the From…
 * methods, and two coroutines alternate the weapon and briefly blind the helicopter after a
 * search.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelicopterStatesController : MonoBehaviour {

    //Estados posibles
    private enum States { FLYING, CHASING, ATTACKING, SEARCHING }

    //Serializar campos
    [SerializeField]
    private States currentState;

    [SerializeField]
    private float chaseDistance;

    [SerializeField]
    private float attackDistance;

    [SerializeField]
    private float secondsToStopLooking;

    [SerializeField]
    private float secondsToChangeAttackType;

    //Clases
    [SerializeField]
    private HelicopterMovement helicopterMovement = null;
    [SerializeField]
    private HelicopterChase helicopterChase = null;
    [SerializeField]
    private HelicopterAttack helicopterAttack = null;
    [SerializeField]
    private HelicopterSecondaryAttack helicopterSecondaryAttack = null;
    [SerializeField]
    private HelicopterSearch helicopterSearch = null;
    [SerializeField]
    private HelicopterAnimations helicopterAnimations = null;
    [SerializeField]
    private HelicopterDamage helicopterDamage = null;
    public HelicopterMovement HelicopterMovementI { get { return helicopterMovement; } }
    public HelicopterChase HelicopterChaseI { get { return helicopterChase; } }
    public HelicopterAttack HelicopterAttackI { get { return helicopterAttack; } }
    public HelicopterSecondaryAttack HelicopterSecondaryAttackI { get { return helicopterSecondaryAttack; } }
    public HelicopterSearch HelicopterSearchI { get { return helicopterSearch; } }
    public HelicopterAnimations HelicopterAnimationsI { get { return helicopterAnimations; } }
    public HelicopterDamage HelicopterDamageI { get { return helicopterDamage; } }

    /// <summary>
    /// Entry guards. A flag is true while its state's entry actions still have to run. Entering a
    /// state clears its own flag and sets all the others, so each entry runs once instead of every
    /// frame. toFly starts false, so the very first frame in FLYING runs no stop calls.
    /// </summary>
    private bool toChase = true;
    private bool toFly;
    private bool toAttack = true;
    private bool toSearch = true;
    /// <summary>
    /// While true, StatesController keeps its current state, so the helicopter stays in ATTACKING
    /// with the secondary weapon until something resets this flag.
    /// </summary>
    private bool secondaryAttackActivated;

    private Transform playerTransform = null;

    /// <summary>
    /// 0 selects the primary attack and 1 the secondary. AttackingManager toggles it, and
    /// StopSecondaryAttack resets it to 0.
    /// </summary>
    private int attackType = 0;

    //Gizmos para ver la distancia a la que se detecta al jugador y la de ataque
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, chaseDistance);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackDistance);
    }

    void Start () {
        // Cached once here and read every frame in StatesController, so the chase component must
        // supply a non-null transform by Start.
        playerTransform = helicopterChase.GetPlayerTransform();
    }
	
    void Update() {
        // The state is decided before the machine acts on it, so a change made by StatesController
        // takes effect in the same frame.
        StatesController();
        StatesMachine();
    }

    //Control de Estados
    private void StatesController()
    {
        // Squared distance avoids a square root, so the thresholds are squared too. With 60 and
        // 40, a player 50 units away gives 2500, which is at most 3600 and above 1600, so CHASING.
        // At 30 units (900) the result is ATTACKING, and at 70 units (4900) it is FLYING.
        float playerDistance = Vector3.SqrMagnitude(playerTransform.position - transform.position);

        // SEARCHING is left only through FromSearchToChase or FromSearchToFly.
        if (currentState != States.SEARCHING && !secondaryAttackActivated)
        {
            if (playerDistance <= (chaseDistance * chaseDistance) && playerDistance > (attackDistance * attackDistance))
            {
                currentState = States.CHASING;
            }
            else if (playerDistance <= (attackDistance * attackDistance))
            {
                currentState = States.ATTACKING;
            }
            else
            {
                currentState = States.FLYING;
            }
        }
    }

    //Máquina de Estados
    private void StatesMachine()
    {
        switch (currentState)
        {
            case States.FLYING:
                if (toFly)
                {
                    toFly = false;
                    toChase = true;
                    toAttack = true;
                    toSearch = true;
                    helicopterChase.StopChasing();
                    helicopterAttack.StopAttackingMode();
                    helicopterSearch.StopSearching();
                    StopSecondaryAttack();
                    // A coroutine started with a string name can only be stopped by the same
                    // string, which is why both calls use "AttackingManager".
                    StopCoroutine("AttackingManager");
                    helicopterMovement.ContinueFlying();
                }
                break;
            case States.CHASING:
                if (toChase)
                {
                    toChase = false;
                    toFly = true;
                    toAttack = true;
                    toSearch = true;
                    helicopterMovement.StopFlying();
                    helicopterAttack.StopAttackingMode();
                    helicopterSearch.StopSearching();
                    StopSecondaryAttack();
                    StopCoroutine("AttackingManager");
                    helicopterChase.StartChasing();
                }
                break;
            case States.ATTACKING:
                if (toAttack)
                {
                    toAttack = false;
                    toFly = true;
                    toChase = true;
                    toSearch = true;
                    helicopterMovement.StopFlying();
                    helicopterChase.StopChasing();
                    helicopterSearch.StopSearching();
                    // Stopping before restarting keeps a single timer running, counted from this
                    // entry.
                    StopCoroutine("AttackingManager");
                    StartCoroutine("AttackingManager");

                    if(attackType == 0)
                    {
                        helicopterSecondaryAttack.StopAttack();
                        secondaryAttackActivated = false;
                        helicopterAttack.StartAttackingMode();
                    }
                    else
                    {
                        helicopterAttack.StopAttackingMode();
                        // Setting this flag holds the state in ATTACKING until AttackingManager
                        // flips attackType back and the entry reruns with the primary weapon.
                        secondaryAttackActivated = true;
                        helicopterSecondaryAttack.StartAttack();
                    }
                }
                break;
            case States.SEARCHING:
                if (toSearch)
                {
                    toSearch = false;
                    toFly = true;
                    toChase = true;
                    toAttack = true;
                    helicopterMovement.StopFlying();
                    helicopterChase.StopChasing();
                    helicopterAttack.StopAttackingMode();
                    StopSecondaryAttack();
                    StopCoroutine("AttackingManager");
                    helicopterSearch.StartSearching();
                }
                break;
        }
    }

    //Corrutina que cambia el tipo de ataque tras secondsToChangeAttackType segundos
    private IEnumerator AttackingManager()
    {
        // After the wait the weapon type flips and toAttack is reopened. If the helicopter is
        // still in ATTACKING, the next frame reruns the entry, swaps weapons and restarts this
        // timer. With 10 seconds, it fires the primary for 10 s, then the secondary for 10 s, and
        // so on.
        yield return new WaitForSeconds(secondsToChangeAttackType);
        if(attackType == 0)
        {
            attackType = 1;
        }
        else
        {
            attackType = 0;
        }

        toAttack = true;
    }

    //Corrutina que pausa el chequeo del jugador durante secondsToStopLooking segundos
    private IEnumerator StopCheckingForPlayer()
    {
        // Zeroing both thresholds makes every positive distance fall through to FLYING. The
        // getters also return 0 until the wait ends and the saved values come back.
        float auxChasing = chaseDistance;
        float auxAttack = attackDistance;

        chaseDistance = 0;
        attackDistance = 0;

        yield return new WaitForSeconds(secondsToStopLooking);

        chaseDistance = auxChasing;
        attackDistance = auxAttack;
    }

    //Getter
    public float GetChasingDistance()
    {
        return chaseDistance;
    }

    //Getter
    public float GetAttackDistance()
    {
        return attackDistance;
    }

    //de Ataque a Búsqueda
    public void FromAttackToSearch()
    {
        // Once in SEARCHING, distance-based selection stops until one of the FromSearch… methods
        // is called.
        currentState = States.SEARCHING;
    }

    //de Búsqueda a Perseguido
    public void FromSearchToChase()
    {
        currentState = States.CHASING;
    }

    //de Búsqueda a Volar
    public void FromSearchToFly()
    {
        currentState = States.FLYING;

        // After a search ends in flying, the player is ignored for secondsToStopLooking seconds
        // (12 after SetupHelicopter).
        StartCoroutine("StopCheckingForPlayer");
    }

    //de Perseguido a Volar
    public void FromChaseToFly()
    {
        currentState = States.FLYING;
    }

    //Para los ataques secundarios
    public void StopSecondaryAttack()
    {
        helicopterSecondaryAttack.StopAttack();
        secondaryAttackActivated = false;
        // Resetting to 0 makes the next ATTACKING entry start with the primary weapon.
        attackType = 0;
    }

    //Obtener los componentes del helicóptero
    public void InitializeObjects()
    {
        // Fills the serialized references from the same GameObject. This must run before
        // SetupHelicopter, which calls into every one of them.
        helicopterMovement = GetComponent<HelicopterMovement>();
        helicopterChase = GetComponent<HelicopterChase>();
        helicopterAttack = GetComponent<HelicopterAttack>();
        helicopterSecondaryAttack = GetComponent<HelicopterSecondaryAttack>();
        helicopterAnimations = GetComponent<HelicopterAnimations>();
        helicopterSearch = GetComponent<HelicopterSearch>();
        helicopterDamage = GetComponent<HelicopterDamage>();
    }

    //Setup de variables si es necesario
    public void SetupHelicopter()
    {
        // Overwrites any inspector values with fixed ones, then asks each component to configure
        // itself.
        chaseDistance = 60;
        attackDistance = 40;
        secondsToStopLooking = 12;
        secondsToChangeAttackType = 10;

        helicopterMovement.SetupHelicopterMovement();
        helicopterChase.SetUpHelicopterchase();
        helicopterAttack.SetUpHelicopterAttack();
        helicopterSecondaryAttack.SetUpHelicopterSecondaryAttack();
        helicopterSearch.SetUpHelicopterSearch();
        helicopterAnimations.SetUpHelicopterAnimations();
        helicopterDamage.SetUpHelicopterDamage();
    }
}
