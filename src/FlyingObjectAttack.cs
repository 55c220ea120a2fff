/*
 * Drives a flying enemy's turret: sight checks, pitch aiming and firing of pooled bullets. Start
 * fetches FlyingObjectAnimations and BulletPooling from the same GameObject, so AimToPlayer and
 * both shooting methods rely on Start having run and on both components being present. IsInSight
 * and AimToPlayer turn the turret toward a player position and report whether a layer-masked ray's
 * first hit is tagged "Player". Shoot fires one bullet toward a randomly offset point around the
 * player, and Shoot2 fires one along a fixed turret pitch. The getters expose the inspector's
 * range, rate and bullet-count settings.
 */
using UnityEngine;

public class FlyingObjectAttack : MonoBehaviour
{
    #region PRIVATE VARIABLES

    //Variables for trigger ranges
    [Header("Hearing trigger values")]
    [Tooltip("Maximum value in m for listening the player and start chasing him")]
    [SerializeField] private float listenerRange;
    /// <summary>
    /// attackRange is the ray length in AimToPlayer, and listenerRange is the ray length in
    /// IsInSight. Both are drawn as gizmos in the editor.
    /// </summary>
    [Tooltip("Maximum value in m for start attacking the player")]
    [SerializeField] private float attackRange;
    /// <summary>
    /// rangeToSearch is only returned by GetRangeToSearch here; no code in this class reads it
    /// otherwise.
    /// </summary>
    [Tooltip("When the player walks towards the helicopter, this distance indicates when the helicopter should start searching him (so the player can't hide below without beign noticed)")]
    [SerializeField] private float rangeToSearch;
 
    //Variables for shooting
    [Header("Shooting elements")]
    [Tooltip("Transform from the turret gun game object")]
    [SerializeField] private Transform turrenGunTransform;
    [Tooltip("Transform from the empty game object that shows where to instantiate the bullets")]
    [SerializeField] private Transform bulletInstantiationTransform;
    /// <summary>
    /// Added to the player's Y in AimToPlayer. A positive value aims above the player's position
    /// and lowers the computed pitch.
    /// </summary>
    [SerializeField] private float heightOffset;
    [Tooltip("Layer mask that indicates which layer should be taken into account for the raycasts")]
    [SerializeField] private LayerMask layerMask;
    /// <summary>
    /// These clamp bounds apply only in AimToPlayer. Shoot2 writes turretAngles without clamping.
    /// </summary>
    [Tooltip("The minimum rotation value (in degrees) that the turret can rotate while aiming the player")]
    [SerializeField] private float minmumTurretRotation;
    [Tooltip("The maximum rotation value (in degrees) that the turret can rotate while aiming the player")]
    [SerializeField] private float maximumTurretRotation;

    //Variables for normal attack type
    [Header("Normal attack")]
    [Tooltip("The number of bullets per each time the helicopter shoots towards the player")]
    [SerializeField] private float numberOfBulletsPerFire;
    /// <summary>
    /// fireRate, bulletRate and the bullet counts are only handed out through getters. This class
    /// itself fires one bullet per Shoot or Shoot2 call.
    /// </summary>
    [Tooltip("Time between shoots.")]
    [SerializeField] private float fireRate;
    [Tooltip("Time between bullets")]
    [SerializeField] private float bulletRate;
    [Tooltip("The inaccuracy degree value that the helicopter can get to fail while shooting directly the player")]
    [SerializeField] private float inaccuracyDegree;
    /// <summary>
    /// Moved on every Shoot call to the randomized aim point, and used as the muzzle's LookAt
    /// target.
    /// </summary>
    [Tooltip("The transform component from an empty game object that works as an auxiliar for the inaccuracy degrees")]
    [SerializeField] private Transform ghostObject;

    //Variables for eight movement attak type
    [Header("Eight movement attack")]
    [Tooltip("The number of bullets per each time the helicopter shoots towards the player (it should be higher than the normal attack)")]
    [SerializeField] private float numberOfBulletsPerFireForEight;
    [Tooltip("Time between shoots.")]
    [SerializeField] private float fireRateForEight;
    [Tooltip("Time between bullets (can be lower than normal attack)")]
    [SerializeField] private float bulletRateForEight;
    [Tooltip("The angle value (in degrees) to move the turret manually and aim to a certain direction")]
    [SerializeField] private float turretAngles;

    /// <summary>
    /// Shared by IsInSight and AimToPlayer and overwritten by each raycast. Its data is meaningful
    /// only after a raycast that returned true.
    /// </summary>
    private RaycastHit hit;
    private FlyingObjectAnimations flyingObjectAnimations;
    /// <summary>
    /// Cached copy, refreshed on each AimToPlayer call.
    /// </summary>
    private float frontTiltDegrees;
    private BulletPooling bulletPooling;

    //Aux for testing variables
    [Header("For testing only")]
    private bool startAiming;
    private bool startShooting;

    #endregion


    #region UNITY METHODS

    // Start is called before the first frame update
    void Start()
    {
        // Both lookups search this GameObject only. AimToPlayer and both Shoot methods dereference
        // these fields without checking them.
        flyingObjectAnimations = GetComponent<FlyingObjectAnimations>();
        bulletPooling = GetComponent<BulletPooling>();
    }

    private void OnDrawGizmos()
    {
        // Editor-only view: a yellow sphere for listenerRange and a red one for attackRange, both
        // centred on this transform.
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, listenerRange);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }

    #endregion

    #region PUBLIC METHODS

    public bool IsInSight(Vector3 playerPosition)
    {
        Vector3 inSightRotation = playerPosition - turrenGunTransform.position;
        // RotateTowards turns the turret's current forward toward the player by at most 10 radians
        // per second of frame time. It also changes the vector's length by at most 0.5, so the
        // test ray follows the previous aim rather than snapping.
        Vector3 newRotation = Vector3.RotateTowards(turrenGunTransform.forward, inSightRotation, 10 * Time.deltaTime, 0.5f);
        // LookAt then points the turret straight at the player. newRotation was computed before
        // this, so this frame's ray still uses the partly turned direction.
        turrenGunTransform.LookAt(playerPosition);        

        Debug.DrawRay(turrenGunTransform.transform.position, newRotation * listenerRange, Color.red);
        
        //Check if the raycast hits a collider tagged as player, then it should return true        
        if(Physics.Raycast(turrenGunTransform.transform.position,  newRotation, out hit, listenerRange, layerMask))
        {           
            // The ray stops at the first collider in layerMask within listenerRange. Any masked
            // obstacle between turret and player makes the result false.
            if(hit.collider.CompareTag("Player"))
            {
                return true;
            }
            
            return false;
        }

        return false;
    }
           
    public bool AimToPlayer(Vector3 playerPosition)
    {
        //Mathematical operations for the trigonometric degrees to turret and helicopter visual rotation
        float height = transform.position.y - (playerPosition.y + heightOffset); //The height between the player and the helicopter position
        float distance = Vector3.Distance(new Vector3(transform.position.x, 0, transform.position.z), new Vector3(playerPosition.x, 0, playerPosition.z)); //The horizontal distance between the player and the helicopter position
        // Example: helicopter at Y 20, player at Y 0, heightOffset 1 and horizontal distance 19
        // give height 19, Atan(1) of about 0.785 rad, which is 45 degrees. A distance of 0 with
        // positive height divides to infinity, and Atan returns 90 degrees.
        float arctangAngles = Mathf.Atan(height / distance);
        float degrees = ((180 * arctangAngles) / Mathf.PI); //Conversion from radians to degrees
        frontTiltDegrees = flyingObjectAnimations.GetFrontTiltDegrees(); //Get the front tilt degrees that applies at certain point, should be taken into account
        // The configured maximum front tilt is subtracted, not the current tilt. With a value of
        // 10, the 45-degree example gives 35, which is then clamped to the turret's min and max.
        float turrentTurn = degrees - frontTiltDegrees;
        turrentTurn = Mathf.Clamp(turrentTurn, minmumTurretRotation, maximumTurretRotation);
        // Written as local X, so the pitch is relative to the turret's parent. In Unity a positive
        // X rotation points the barrel downward.
        turrenGunTransform.localEulerAngles = new Vector3(turrentTurn, turrenGunTransform.localEulerAngles.y, turrenGunTransform.localEulerAngles.z);

        // The ray direction is not normalized. Raycast still caps the ray's length at attackRange.
        Vector3 checkPlayerRotation = playerPosition - turrenGunTransform.position;
        Debug.DrawRay(turrenGunTransform.position, checkPlayerRotation * attackRange, Color.magenta);
        
        //Check if the raycast hits a collider tagged as player, then it should return true        
        if(Physics.Raycast(turrenGunTransform.position, checkPlayerRotation, out hit, attackRange, layerMask))
        {            
            Debug.Log("RAYCAST TAG: " + hit.collider.tag);
            if(hit.collider.CompareTag("Player"))
            {
                return true;
            }
            
            return false;
        }           

        return false;
    }
          
    public void Shoot(Vector3 playerPosition)
    {     
        float distance = Vector3.Distance(playerPosition, transform.position);
        float inaccuracyRadians = inaccuracyDegree * Mathf.PI / 180;
        // This is the opposite side of a right triangle. With distance 20 and inaccuracyDegree 5,
        // tan(0.0873) is about 0.0875, giving an offset of about 1.75 m.
        float ladoOp = distance * Mathf.Tan(inaccuracyRadians);

        Vector3 randomPosition = playerPosition;
        // The integer Random.Range excludes its maximum, so each factor is -1, 0 or 1. The aim
        // point is one of nine spots on a world X/Y grid around the player, and the player's own
        // position comes up one time in nine.
        Vector3 sumPos = new Vector3(ladoOp * Random.Range(-1, 2), ladoOp * Random.Range(-1, 2), 0);

        randomPosition += sumPos;

        ghostObject.position = randomPosition;               
        ghostObject.LookAt(transform);
        // The muzzle is aimed at the ghost object, so the bullet takes that direction when the
        // muzzle rotation is copied below.
        bulletInstantiationTransform.LookAt(ghostObject);
        Vector3 finalVector = randomPosition - bulletInstantiationTransform.position;
        
        Debug.DrawRay(bulletInstantiationTransform.position, finalVector * attackRange, Color.yellow);
        // When GetBullet returns null, no bullet is fired on this call.
        GameObject shootBullet = bulletPooling.GetBullet();
        
        if (shootBullet != null)
        {
            // Position and rotation are set before SetActive, so the bullet is enabled already at
            // the muzzle's pose.
            shootBullet.transform.position = bulletInstantiationTransform.position;
            shootBullet.transform.rotation = bulletInstantiationTransform.rotation;
            shootBullet.SetActive(true);
        }        
    }

    public void Shoot2()
    {
        // Unlike AimToPlayer, this ignores the player's position and writes turretAngles
        // unclamped. Each call fires one bullet along the muzzle's forward direction.
        turrenGunTransform.localEulerAngles = new Vector3(turretAngles, turrenGunTransform.localEulerAngles.y, turrenGunTransform.localEulerAngles.z);
        Debug.DrawRay(bulletInstantiationTransform.position, bulletInstantiationTransform.forward * attackRange, Color.yellow);
        
        GameObject shootBullet = bulletPooling.GetBullet();   
        
        if(shootBullet != null)
        {
            shootBullet.transform.position = bulletInstantiationTransform.position;
            shootBullet.transform.rotation = bulletInstantiationTransform.rotation;
            shootBullet.SetActive(true);
        }     
    }

    /// <summary>
    /// Plain getters over inspector values, read by whatever code schedules the attacks.
    /// </summary>
    public float GetListenerRange()
    {
        return listenerRange;
    }

    public float GetAttackRange()
    {
        return attackRange;
    }

    public float GetNumberOfBulletsPerFire()
    {
        return numberOfBulletsPerFire;
    }

    public float GetRangeToSearch()
    {
        return rangeToSearch;
    }

    public float GetFireRate()
    {
        return fireRate;
    }

    public float GetBulletRate()
    {
        return bulletRate;
    }    

    public float GetNumberOfBulletsPerFireEight()
    {
        return numberOfBulletsPerFireForEight;
    }

    public float GetFireRateForEight()
    {
        return fireRateForEight;
    }

    public float GetBulletRateForEight()
    {
        return bulletRateForEight;
    }

    #endregion
}
