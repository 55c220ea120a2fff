/*
 * Drives a tank's turret. IsAiming turns the head toward the player on the horizontal plane.
 * FireProjectile pitches the barrel, casts a ray along it and launches a projectile when the ray
 * hits an object tagged Player. TankAIController calls IsAiming in its _Attacking and _Firing
 * states and FireProjectile in _Firing, once per frame. The shoot flag lets only one WaitAndShoot
 * run per cooldown, and isPlayerLost lets only one IsLostCount run; if that timer ends before
 * SetLostFalse stops it, the tank's TankStateController switches to _Searching.
 */
using UnityEngine;
using System.Collections;

public class AttackController : MonoBehaviour {
	

	[Header("Canon Settings.")]
    [Tooltip("Time between shots.")]
	[SerializeField] private float fireRate;
    [Tooltip("Angular speed of the canon head..")]
	[SerializeField] private float aiming;
    [Tooltip("Damage dealt per shot.")]
    [SerializeField] private int damage;
    [Tooltip("Max distance to shoot.")]
    [SerializeField] private float fireRange;
    [Tooltip("Max distance to notice the player.")]
    [SerializeField] private float attackRange;
    [Tooltip("Projectile speed.")]
    [SerializeField] private float bulletSpeed = 100;
    [Tooltip("Inaccuracy in degrees.")]
    [SerializeField] private float inaccuracyXYDegree = 5;
    /// <summary>
    /// Random pitch jitter in degrees, added to the barrel's elevation in the range [-value,
    /// value].
    /// </summary>
    [SerializeField] private float inaccuracyZDegree = 2;
    /// <summary>
    /// Copied into Time.timeScale in Start, so it changes the speed of the whole game, not just
    /// this tank.
    /// </summary>
    public float timeSpeed = 1;

    /// <summary>
    /// True while no shot is cooling down; WaitAndShoot clears it on firing and sets it again after
    /// fireRate seconds.
    /// </summary>
    private bool shoot;

    [Header("Object References.")]
    public GameObject head;
    [SerializeField]
    private GameObject proyectile;
    [SerializeField]
    private Transform spawnPoint;
    private Coroutine fireControl;
    private Animator barrelAnim;
    private Animator tankAnim;
    [SerializeField]
    private GameObject fireParticle;
    [SerializeField]
    private GameObject dustParticle;
    private AudioSource turretSound;
    private AudioSource shootSound;
    private bool Aiming;

    [Header("Developer debug eyes only.")]
    public Transform GhostObject;
    public Transform GhostObject2;

	void Awake() {
		shoot = true;
        // Expects the head's first grandchild to carry the barrel Animator and the head's parent
        // to carry the tank body Animator.
        barrelAnim = head.GetComponent<Transform>().GetChild(0).GetChild(0).GetComponent<Animator>();
        tankAnim = head.GetComponent<Transform>().parent.GetComponent<Animator>();
        fireParticle.SetActive(false);
        dustParticle.SetActive(false);
        turretSound = head.GetComponent<AudioSource>();
        shootSound = spawnPoint.GetComponent<AudioSource>();
        // Needs TankAIController.audioFX to hold at least three clips: index 2 is the looping
        // turret turn sound, index 1 the single shot.
        turretSound.clip = GetComponent<TankAIController>().audioFX[2];
        turretSound.loop = true;
        shootSound.clip = GetComponent<TankAIController>().audioFX[1];
        shootSound.loop = false;
    }

    void Start()
    {
        Time.timeScale = timeSpeed;
    }

    public void IsAiming(GameObject player)
    {
        Vector3 lookToPlayer;
        Vector3 newDir;
        RaycastHit hit;

        Debug.DrawRay(spawnPoint.transform.position, spawnPoint.transform.right * 2, Color.black);
        Debug.DrawRay(spawnPoint.transform.position, spawnPoint.transform.right * -2, Color.black);

        // Casts two 2-unit rays to the spawn point's left and right; with ||, the right ray is
        // only cast when the left one misses, and hit holds whichever ray struck.
        if (Physics.Raycast(spawnPoint.transform.position, spawnPoint.transform.right * -1, out hit, 2) || Physics.Raycast(spawnPoint.transform.position, spawnPoint.transform.right, out hit, 2))
        {
            // While firing, anything not tagged Enemy beside the muzzle stops aiming for this
            // frame and hands control to TankIdle.IsNotAiming.
            if(GetComponent<TankStateController>().myAIState == TankStateController.AIStates._Firing && hit.collider.tag != "Enemy")
            {
                GetComponent<TankIdle>().IsNotAiming();
                return;
            }
        }

        Aiming = true;

        lookToPlayer = player.transform.position - barrel.position;
        // Flattening the offset limits the head's rotation to yaw; the barrel's pitch is set
        // separately in FireProjectile.
        lookToPlayer.y = 0;
        newDir = Vector3.RotateTowards(head.transform.forward, lookToPlayer, aiming * Time.deltaTime, 0.5f);
        head.transform.rotation = Quaternion.LookRotation(newDir);
        Debug.DrawRay(spawnPoint.transform.position, newDir * fireRange, Color.red);

        // The turret loop starts once and keeps playing until StopTurretSound is called.
        if (!turretSound.isPlaying)
        {
            turretSound.Play();
        }
    }

    public void StopTurretSound()
    {
        turretSound.Stop();
    }
	
	private void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, fireRange);

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }

    public void FireProjectile(GameObject player)
    {
        Vector3 inaccuracy;
        Vector3 ghostLocalPosition;

        Vector3 rangeToTankPlayer = player.transform.position - spawnPoint.transform.position;

        float distanceToPlayer = Vector3.Distance(player.transform.position, transform.position);
        // The offset size is distance times the tangent of the spread angle: at 50 units and 5
        // degrees, 50 × tan(0.0873) ≈ 4.37 units.
        float degreeRad = inaccuracyXYDegree * Mathf.PI / 180;
        float tanRad = distanceToPlayer * Mathf.Tan(degreeRad);

        Vector3 playerVectorGhost = player.transform.position;

        // The int overload of Random.Range excludes its upper bound, so x and y are each shifted
        // by -1, 0 or 1 times that offset; the offset's z is 0.
        inaccuracy = new Vector3(tanRad * Random.Range(-1, 2), tanRad * Random.Range(-1, 2));
        playerVectorGhost += inaccuracy;

        // GhostObject marks the offset point and the spawn point is turned to face it, which sets
        // the direction WaitAndShoot later fires in.
        GhostObject.position = playerVectorGhost;
        GhostObject.LookAt(transform);

        ghostLocalPosition = GhostObject.localPosition;

        spawnPoint.LookAt(GhostObject);

        float theta;
        // Takes the elevation from the ratio of the player's y minus playerHeightOffset to the
        // distance, then converts it to degrees and clamps it between -5 and 60.
        theta = Mathf.Asin((player.transform.position.y - playerHeightOffset) / distanceToPlayer);
        float thetaDegrees;
        thetaDegrees = 180 * theta / Mathf.PI;
        thetaDegrees = Mathf.Clamp(thetaDegrees, -5, 60);
        thetaDegrees += Random.Range(inaccuracyZDegree * -1, inaccuracyZDegree);

        // Negated because a positive local x rotation tips the barrel's forward downward in Unity.
        barrel.localEulerAngles = new Vector3(-thetaDegrees, barrel.localEulerAngles.y, barrel.localEulerAngles.z);

        Vector3 bulletOriginDestination = playerVectorGhost - spawnPoint.transform.position;

        Debug.DrawRay(spawnPoint.transform.position, bulletOriginDestination * fireRange, Color.magenta);
        Debug.DrawRay(spawnPoint.transform.position, spawnPoint.transform.forward * fireRange, Color.blue);
        Debug.DrawRay(spawnPoint.transform.position, barrel.forward * fireRange * 2, Color.cyan);

        RaycastHit hit;

        // The sight ray follows the pitched barrel and reaches twice fireRange; if it hits
        // nothing, no state changes.
        if (Physics.Raycast(spawnPoint.transform.position, barrel.forward, out hit, fireRange * 2))
        {
            // Updated on any hit, Player or not; IsLostCount later moves GhostObject2 to this
            // position.
            lastPlayerPos = player.transform.position;
            if (hit.collider.tag == "Player")
            {
                Debug.Log("Target looked...");
                StopTurretSound();
                if (shoot)
                {
                    shoot = false;
                    fireControl = StartCoroutine(WaitAndShoot(fireRate, bulletOriginDestination));
                }
                SetLostFalse();
            }
            else if (!isPlayerLost)
            {
                isPlayerLost = true;
                isLostTimer = StartCoroutine("IsLostCount");

            }
        }
    }



    /// <summary>
    /// FireProjectile sets this and SetLostFalse clears it; it keeps IsLostCount from being started
    /// twice.
    /// </summary>
    public Vector3 lastPlayerPos;
    public bool isPlayerLost;
    private Coroutine isLostTimer;

    [SerializeField]
    private Transform barrel;
    [Header("Searching properties")]
    [Tooltip("Time before the tank looses the player and start serching")]
    [SerializeField] private float isLostTime = 10;
    /// <summary>
    /// Subtracted from the player's y before FireProjectile computes the elevation angle.
    /// </summary>
    [SerializeField] private float playerHeightOffset = 73.3f;


    public void SetLostFalse()
    {
        isPlayerLost = false;
        // Stopping by name matches because IsLostCount is started by its name string;
        // TankAIController calls this every frame in _Idle and _Attacking, so the timer can only
        // run out while firing.
        StopCoroutine("IsLostCount");
    }

    IEnumerator ReturnToIdle()
    {


        yield return new WaitForSeconds(3);
        GetComponent<TankStateController>().isSearching = false;
        GetComponent<TankStateController>().myAIState = TankStateController.AIStates._Idle;
    }

    IEnumerator IsLostCount()
    {
        // If not stopped within isLostTime seconds, marks the tank as searching, moves
        // GhostObject2 to the last seen position and switches state.
        yield return new WaitForSeconds(isLostTime);
        GetComponent<TankStateController>().isSearching = true;
        GhostObject2.position = lastPlayerPos;
        GetComponent<TankStateController>().myAIState = TankStateController.AIStates._Searching;// shooter needs to move until player is found or not in range
    }

    /// <summary>
    /// The shot happens at once and the wait comes after it, so fireRate seconds pass between
    /// shots. The velocity uses the spawn point's forward, which FireProjectile aimed at
    /// GhostObject.
    /// </summary>
    IEnumerator WaitAndShoot(float waitTime, Vector3 dir)
    {

        shootSound.Play();
        Debug.Log("FiredBullet");
        GameObject newProyectile;
        newProyectile = Instantiate(proyectile, spawnPoint.position, spawnPoint.rotation);
        newProyectile.GetComponent<Rigidbody>().velocity = spawnPoint.transform.forward * bulletSpeed;
        // Overwrites the projectile's damage with this turret's value when it spawns.
        newProyectile.GetComponent<proyectileController>().damage = damage;
        barrelAnim.SetTrigger("Fire");
        tankAnim.SetTrigger("Fire");
        fireParticle.SetActive(true);
        dustParticle.SetActive(true);
        yield return new WaitForSeconds(waitTime);
        shoot = true;
    }

    public float GetFireRange()
    {
        return fireRange;
    }

    public float GetAttackRange()
    {
        return attackRange;
    }
}
