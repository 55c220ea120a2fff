using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingMovementController : MonoBehaviour {

    [Header("Helicopter properties")]
    [Tooltip("The speed for taking off in m/s")]
    [SerializeField] private float takeOffSpeed = default;
    [Tooltip("The flying height limit in m")]
    [SerializeField] private float takeOffDistanceLimit = default;
    [Tooltip("The speed for landing in m/s")]
    [SerializeField] private float landingSpeed = default;
    [Tooltip("The speed for flying in m/s")]
    [SerializeField] private float movementSpeed = default;
    [Tooltip("The speed for rotating while flying in m/s")]
    [SerializeField] private float rotationSpeed = default;

    [Header("Waypoints")]
    [Tooltip("Empty game objects in the scene for creating the flight path")]
    [SerializeField] private List<GameObject> waypointsList = default;
    [Tooltip("Empty game objects in the scene as children from the helicopter for creating the searching path")]
    [SerializeField] private List<GameObject> searchingWaypointsList = default;
    [Tooltip("Empty game object that will be used as an auxiliar parent for the searching waypoints when the helicopter enters in searching mode")]
    [SerializeField] private Transform searchingWaypointsParent = default;

    private Vector3[] searchingWaypointsPositionsArray = default;
    
    [Header("Avoiding objects")]
    [Tooltip("Empty game object in the edge of the helicopter, this will create the ray for detecting objects")]
    [SerializeField] private Transform pointToStartDetection = default;
    [Tooltip("How far do we want for start checking the objects")]
    [SerializeField] private float rangeToDetect = default;
    [Tooltip("Layers for detect with raycast")]
    [SerializeField] private LayerMask obstaclesLayerMask = default;

    [Header("Player target")]
    [Tooltip("The FPS Player transform component")]
    [SerializeField] private Transform playerTransform = default;

    [Tooltip("Empty game object, child of the helicopter that is used for creating the rotation while turning left/right")]
    [SerializeField] private Transform followObject = default;
    //used for moving the follow object
    private Vector3 followObjectPosition;

    [Tooltip("When the helicopter is going to start shooting while flying in eight movement (normaly the values are between 0.25 and 0.5")]
    [SerializeField] private float minorXValueForShoot = default;
    private float maximumXValueForShoot = 0.5f;

    private float distanceToWaypoint = 10f;
    
    private Transform _transform;
    private Vector3 eightPosition;
    private float t;

    [Header("Eight movement")]
    [Tooltip("Size of the movement, the greater number, the bigger curve and larger flying movement for the helicopter")]
    [SerializeField] private float size = 10f; 
    [Tooltip("The movement speed for the helicopter, is different from the global movement speed")]
    [SerializeField] private float eightMovementSpeed = 1f;
    [SerializeField] private float offsetFollow = 1f;
    private float heigth = 20f; //the helicopter is in the air in this height

    //to know which state the helicopter movement is
    private bool rotateTowardsPlayer = true;

    //helicopter animations controller
    private FlyingObjectAnimations flyingObjectAnimations;

    private Vector3 originalPosition;
    private Vector3 flyingPosition;

    //to know which waypoint we are
    private int waypointCounter;
    private int searchingWaypointCounter;

    private bool startTakingOff = true;
    private bool startLanding;
    private bool startMoving;
    private bool startRotatingToPoint;

    private AvoidingState avoidingState;
    private RaycastHit hit;

    private bool startCheckingObstacles;
    private bool startChasingPlayer;
    private bool startSearching;
    private bool startRotatingToSearchPoint;
    private bool setParent;

    //every flying objects has a general state controller, this is for assigning the destroy and recover health
    private FlyingObjectStatesController flyingObjectStatesController;

    //to know when the helicopter is close to the player
    private float originalDistanceTowardsPlayer;

    //calculate the first point for create the 8 movement test
    private Vector3 firstPositionToEight;
    private bool firstMovementToEight = true;

    private bool getFirstPositionTiEight = true;

    //project the shooting state will start
    private bool canShoot = true;

    //shoot or turn left or right
    private enum AttackState { down, straight, up};

    private bool startEightMovement;
    private bool startAttacking;
    private int attackType; //0 = left right movement, 1 = 360 movement

    private enum AvoidingState
    {
        startChecking,
        foundObstacle,
        passingObstacle,
        aboveObject,
    }

    private float xValue;
    
    void Start () {
        originalPosition = transform.position;

        //get components
        flyingObjectAnimations = GetComponent<FlyingObjectAnimations>();
        flyingObjectStatesController = GetComponent<FlyingObjectStatesController>();

        //save search waypoints original position
        searchingWaypointsPositionsArray = new Vector3[searchingWaypointsList.Count];
        for (int i = 0; i < searchingWaypointsPositionsArray.Length; i++)
        {
            searchingWaypointsPositionsArray[i] = searchingWaypointsList[i].transform.localPosition;
        }

        xValue = 0f;
    }
    
    void Update () {
        //start flying up until the helicopter has the max limit
        if (startTakingOff)
        {
            //stop starting the animation to avoid a bug on the animations (when it's starting,we can't use the original animation)
            startTakingOff = false;

            StartCoroutine("TakeOff");
        }

        //only when it's starting
        if (startLanding)
        {
            startLanding = false;
            StartCoroutine("Landing");
        }

        //start flying towards to the waypoint
        if (startMoving)
        {
            MoveTowardsWaypoint();
        }

        //start rotating towards to the waypoint
        if (startRotatingToPoint)
        {
            RotateToPoint(waypointsList[waypointCounter].transform.position, false, false);
        }

        //start ray casting for avoiding objects
        if (startCheckingObstacles)
        {
            AvoidObstacles();
            
        }

        if (startChasingPlayer)
        {
            ChasePlayer();
        }

        if (startSearching)
        {
            SearchPlayer();
        }

        if (startRotatingToSearchPoint)
        {
            RotateToPoint(searchingWaypointsList[searchingWaypointCounter].transform.position, false, true);
        }

        if (setParent)
        {
            setParent = false;
            SetParentToSearchingWaypoints();
        }

        if (startEightMovement)
        {
            EightMovement();
        }

        if (startAttacking)
        {
            StartAttacking();
        }
    }

    public void StartFlightState()
    {
        startRotatingToPoint = true;
        startChasingPlayer = false;
        startRotatingToSearchPoint = false;
        startSearching = false;
        startAttacking = false;
    }

    public void StartChaseState()
    {
        startMoving = false;
        startRotatingToPoint = false;
        startChasingPlayer = true;
        startRotatingToSearchPoint = false;
        startSearching = false;
        startAttacking = false;
    }

    public void StartAttackState(int attackType)
    {
        startMoving = false;
        startRotatingToPoint = false;
        startChasingPlayer = false;
        startRotatingToSearchPoint = false;
        startSearching = false;

        //decide which type of attack we want
        this.attackType = attackType;
        startAttacking = true;

        //start front tilt and aim to shoot
        flyingObjectAnimations.StartFrontTilt();

        //to get first position for the helicopter
        getFirstPositionTiEight = true;
        firstMovementToEight = true;
        
    }

    public void StartSearchState()
    {
        startMoving = false;
        startRotatingToPoint = false;
        startChasingPlayer = false;
        startRotatingToSearchPoint = true;
        startAttacking = false;
    }

    public void StopEverything()
    {
        startMoving = false;
        startRotatingToPoint = false;
        startCheckingObstacles = false;
        startChasingPlayer = false;
        startRotatingToSearchPoint = false;
        startSearching = false;
        startAttacking = false;

        SetSearchingWaypointsToOriginalParent();
    }

    //this method will make this object to fly up until certain height
    IEnumerator TakeOff()
    {
        //start animation
        flyingObjectAnimations.StartBackTilt();

        while (true)
        {
            //stop corroutine when the helicopter has taken off
            if (transform.position.y >= (originalPosition.y + takeOffDistanceLimit))
            {
                flyingPosition = transform.position;

                flyingObjectAnimations.StopTilts();

                StopCoroutine("TakeOff");

                //start checking object way
                startCheckingObstacles = true;

                flyingObjectStatesController.SetStartState(true);
            }

            transform.Translate(Vector3.up * takeOffSpeed * Time.deltaTime);

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator Landing()
    {
        while (true)
        {
            transform.Translate(Vector3.down * landingSpeed * Time.deltaTime);

            //stop corroutine when the helicopter has taken off
            if (transform.position.y <= originalPosition.y)
            {
                StopCoroutine("Landing");
            }

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator FlyUp()
    {
        while (true)
        {
            transform.Translate(Vector3.up * takeOffSpeed * Time.deltaTime);

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator FlyDown()
    {
        while (true)
        {
            transform.Translate(Vector3.down * landingSpeed * Time.deltaTime);

            //stop moving down when we are in the same point before we raise up
            if (transform.position.y <= flyingPosition.y)
            {
                StopCoroutine("FlyDown");
            }

            yield return new WaitForEndOfFrame();
        }
    }

    void MoveTowardsWaypoint()
    {
        //fly towards to the waypoint
        transform.Translate(Vector3.forward * movementSpeed * Time.deltaTime);

        //if we are close to the waypoint, start the movement to the next waypoint
        if (Vector3.SqrMagnitude(waypointsList[waypointCounter].transform.position - transform.position) <= (distanceToWaypoint * distanceToWaypoint))
        {

            if (waypointCounter < (waypointsList.Count - 1))
            {
                waypointCounter++;
            }

            else
            {
                waypointCounter = 0;
            }

            flyingObjectAnimations.StopTilts();
            
        startMoving = false;
        startRotatingToPoint = true;
        }
    }

    //rotate to the waypoint direction
    void RotateToPoint(Vector3 pointPosition, bool chasing, bool searching)
    {
        //take the direction towards to the target
        Vector3 dir = pointPosition - transform.position;

        //to maintina the height when the helicopter is chasing
        if (chasing)
        {
            dir.y = 0f;
        }

        //convert to quaternion, because the transform rotation is this way
        Quaternion lookRotation = Quaternion.LookRotation(dir);

        //rotate to the direction towards to the waypoint
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotationSpeed);

        //to know the angle between the lookrotation and the current rotation
        float angle = Quaternion.Angle(transform.rotation, lookRotation);

        //func to move to next point when we have found the next point to move
        if (angle < 0.5f)
        {
            //still looking for the target (a chase flies on by itself, with no waypoint flight)
            if (!searching)
            {
                startRotatingToPoint = false;
                startMoving = !chasing;
            }

            //if we are searching, the moving is desactivated for the issue with the trasnform parenting
            else
            {
                startRotatingToSearchPoint = false;
                startMoving = false;
                startSearching = true;
            }

            flyingObjectAnimations.StartFrontTilt();
        }
    }

    void AvoidObstacles()
    {
        //draw debugs
        Debug.DrawRay(pointToStartDetection.position, pointToStartDetection.transform.forward * rangeToDetect, Color.blue);
        Debug.DrawRay(pointToStartDetection.position, -pointToStartDetection.transform.up * rangeToDetect, Color.blue);

        switch (avoidingState)
        {
            //looking for object with raycast
            case AvoidingState.startChecking:

                //found object
                if(Physics.Raycast(pointToStartDetection.position, pointToStartDetection.transform.forward, out hit, rangeToDetect, obstaclesLayerMask))
                {
                    startMoving = false;

                    //fly up until the helicopter is over the object
                    avoidingState = AvoidingState.foundObstacle;
                    StopCoroutine("FlyDown");
                    StartCoroutine("FlyUp");
                }
                break;

            case AvoidingState.foundObstacle:

                //no object in front of him
                if (!Physics.Raycast(pointToStartDetection.position, pointToStartDetection.transform.forward, out hit, rangeToDetect, obstaclesLayerMask))
                {
                    StopCoroutine("FlyUp");

                    //when we found an obstacle in flight, we go forward this way the helicopter doesn't get stuck in the object
                    avoidingState = AvoidingState.passingObstacle;
                    startMoving = !startChasingPlayer && !startAttacking && !startSearching && !startRotatingToSearchPoint;
                }
                break;

            case AvoidingState.passingObstacle:

                //we found an object when we are passing the obstacle
                if (Physics.Raycast(pointToStartDetection.position, pointToStartDetection.transform.forward, out hit, rangeToDetect + 10f, obstaclesLayerMask))
                {
                    //start this method again
                    avoidingState = AvoidingState.startChecking;
                }

                //we are still above the object
                else if (Physics.Raycast(pointToStartDetection.position, -pointToStartDetection.transform.up, out hit, rangeToDetect, obstaclesLayerMask))
                {

                    avoidingState = AvoidingState.aboveObject;
                }
                break;

            case AvoidingState.aboveObject:

                Debug.Log("ABove object");

                //stop overm the object, so it's time to fly down
                if (!Physics.Raycast(pointToStartDetection.position, -pointToStartDetection.transform.up, out hit, rangeToDetect, obstaclesLayerMask))
                {
                    StartCoroutine("FlyDown");

                    //start ray casting again
                    avoidingState = AvoidingState.startChecking;
                }
                break;


        }
        

    }

    void ChasePlayer()
    {
        //fly towards to the player position
        transform.Translate(Vector3.forward * movementSpeed * Time.deltaTime);
        
        RotateToPoint(playerTransform.position, true, false);
    }

    void SearchPlayer()
    {
        //we are not parent of the searching waypoints, and we can forward again
        if (searchingWaypointsList[0].transform.parent != this.transform)
        {
            //fly towards to the waypoint
            transform.Translate(Vector3.forward * movementSpeed * Time.deltaTime);

            //if we are close to the waypoint, start the movement to the next waypoint
            if (Vector3.SqrMagnitude(searchingWaypointsList[searchingWaypointCounter].transform.position - transform.position) <= (distanceToWaypoint * distanceToWaypoint))
            {

                if (searchingWaypointCounter < (searchingWaypointsList.Count - 1))
                {
                    searchingWaypointCounter++;
                }

                else
                {
                    searchingWaypointCounter = 0;
                }

                flyingObjectAnimations.StopTilts();

                startSearching = false;
                startRotatingToSearchPoint = true;
            }
        }

        //set parents child
        else
        {
            SetParentToSearchingWaypoints();
        }
    }

    public Transform GetPlayer()
    {
        return playerTransform;
    }

    public void SetParentToSearchingWaypoints()
    {
        Debug.Log("PARENTS");

        for (int i = 0; i < searchingWaypointsList.Count; i++)
        {
            searchingWaypointsList[i].transform.SetParent(searchingWaypointsParent, true);
        }
    }

    public void SetSearchingWaypointsToOriginalParent()
    {
        for (int i = 0; i < searchingWaypointsList.Count; i++)
        {
            searchingWaypointsList[i].transform.parent = this.transform;
            searchingWaypointsList[i].transform.localPosition = searchingWaypointsPositionsArray[i];
        }
    }

    void StartAttacking()
    {
        switch (attackType)
        {
            case (int)StateVariables.AttackTypes.ONE:
                //take the direction towards to the target
                Vector3 dir = playerTransform.position - transform.position;

                //to maintina the height when the helicopter is chasing
                dir.y = 0f;

                //convert to quaternion, because the transform rotation is this way
                Quaternion lookRotation = Quaternion.LookRotation(dir);

                //rotate to the direction towards to the waypoint
                transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotationSpeed);

                break;

            case (int)StateVariables.AttackTypes.TWO:

                //only once in this method
                if (getFirstPositionTiEight)
                {
                    getFirstPositionTiEight = false;
                    GetFirstPositionToEight();
                }

                EightMovement();

                break;
        }
    }

    void GetFirstPositionToEight()
    {
        heigth = transform.position.y;

        firstPositionToEight = new Vector3(Mathf.Sin(t) * Mathf.Cos(t) * size + playerTransform.position.x, heigth, Mathf.Sin(t) * size + playerTransform.position.z);
    }

    void EightMovement()
    {
        heigth = transform.position.y;

        //move to the first position for start the eight movement
        if (firstMovementToEight)
        {
            FirstMovementToEight();
        }

        else
        {
            // get the values from time and speed
            t += eightMovementSpeed * Time.deltaTime;

            //put it all together to get the Vector 3 with direction
            followObjectPosition = new Vector3(Mathf.Sin(t + offsetFollow) * Mathf.Cos(t + offsetFollow) * size + playerTransform.position.x,
                heigth, Mathf.Sin(t + offsetFollow) * size + playerTransform.position.z);

            followObject.position = followObjectPosition;

            eightPosition = new Vector3(Mathf.Sin(t) * Mathf.Cos(t) * size + playerTransform.position.x,
                heigth, Mathf.Sin(t) * size + playerTransform.position.z);

            float previousXValue = xValue;
            xValue = Mathf.Sin(t) * Mathf.Cos(t);

            //enable the shooting state is we are between the controlled values while the value is growing
            if (xValue > minorXValueForShoot && xValue < maximumXValueForShoot && previousXValue < xValue)
            {

                //give permition to the shoot state so we can be able to shoot
                if (canShoot)
                {
                    canShoot = false;

                    flyingObjectStatesController.canShoot = true;
                }

            }

            //apply it to position 
            transform.position = eightPosition;

            transform.LookAt(followObject);

        }
    }

    void FirstMovementToEight()
    {
        transform.LookAt(firstPositionToEight);

        //fly towards to the first position
        transform.Translate(Vector3.forward * movementSpeed * Time.deltaTime);

        if (Vector3.Distance(transform.position, firstPositionToEight) <= 5f)
        {
            firstMovementToEight = false;
        }
       
    }

    //called on the helicopter shoot script, so we can shoot again 
    public void SetCanShoot(bool value)
    {
        canShoot = value;
    }
}
