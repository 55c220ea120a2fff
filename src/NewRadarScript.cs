/*
 * Builds a UI radar of enemies and, optionally, vehicles named "Tank" or "NPC-Helicopter" around
 * the player. At Start and after each scene load it waits radarBufferTime seconds, then
 * ConfigureTheRadar checks the scene name, fetches the player and enemy manager from Locator, and
 * collects vehicles. StartTheRadar then creates one Image blip per target under navRadar, each
 * with a hidden arrow child. While activeRadar is set, Update rotates the radar or compass to the
 * player's yaw and moves or hides blips every frame. Every timeForChecking seconds it also swaps a
 * blip for an up or down arrow when its target is far above or below the player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class NewRadarScript : MonoBehaviour {

    [HeaderAttribute("Radar properties")]

    [SerializeField]
    private int distance;
    [SerializeField]
    private bool mapRotation;
    [SerializeField]
    private bool shouldEdge;
    [SerializeField]
    private Sprite navSprites;
    [SerializeField]
    private Image navCompass;
    [SerializeField]
    private Image navRadar;

    private FPSPlayer player;

    private EnemyManager enemyManager;

    private GameObject vehicleManager;

    private bool firstTime = true;

    [HeaderAttribute("Heights check")]
    [SerializeField]
    private float timeForChecking; // CHECK HOW MANY SECONDS YOU WANT TO CHECK THE HEIGHT BETWEEN ENEMIES AND GUNMAN
    [SerializeField]
    private float heightToCheck; // CHECK THE HEIGHT THAT YOU WANT TO COMPARE IF WHETHER IS AN ENEMY IS FOR UP OR FOR DOWN
    [SerializeField]
    private Color upArrowColor;
    [SerializeField]
    private Color downArrowColor;
    [SerializeField]
    private Sprite upArrow;
    [SerializeField]
    private Sprite downArrow;
    [SerializeField]
    private float arrowsSize;

    [HeaderAttribute("Special enemies")]

    [SerializeField]
    public bool hasSpecialEnemy;
    [SerializeField]
    private Color specialEnemyColor;
    [SerializeField]
    private Color specialUpArrowColor;
    [SerializeField]
    private Color specialDownArrowColor;
    [SerializeField]
    private float specialArrowSize;

    private Transform[] vehicleChildren;

    private List<Transform> vehicles;

    private bool npcVehiclesExist;

    private bool radarBufferTimeActivated;

    private bool activeRadar;

    private float checkHeightCounter;

    private float startRadarTimeCounter;

    /// <summary>
    /// Seconds to wait after a load before the radar is configured.
    /// </summary>
    private float radarBufferTime = 1;

    /// <summary>
    /// Radius in world units, used both for the in-range test and for the edge clamp.
    /// </summary>
    public int Distance { get => distance; set => distance = value; }

    void OnEnable() {
        // Subscribed here and removed in OnDisable, so re-enabling does not stack duplicate
        // handlers.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable() {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    /// <summary>
    /// Resets the timers so each new scene waits the buffer again before blips are rebuilt.
    /// Clearing activeRadar keeps Update from touching old blips in the meantime.
    /// </summary>
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode) {
        Debug.Log("Level Loaded");
        Debug.Log(scene.name);
        Debug.Log(mode);
        checkHeightCounter = 0;
        startRadarTimeCounter = 0;
        radarBufferTimeActivated = true;
        activeRadar = false;
    }

    void Start() {
        checkHeightCounter = 0;
        startRadarTimeCounter = 0;
        radarBufferTimeActivated = true;
        activeRadar = false;
    }

    void ConfigureTheRadar() {
        
        // Names shorter than 6 characters return early, which also keeps the index 5 read below in
        // range.
        if (SceneManagement.Name.Length < 6) {
            return;
        }

        // A scene counts as a zone when its sixth character is a digit. "Tutorial" is let through
        // separately.
        bool sceneIsAZoneScene = char.IsNumber(SceneManagement.Name[5]);

        if (sceneIsAZoneScene || SceneManagement.Name == "Tutorial") {

            ClearRadar();

            player = Locator.Get<FPSPlayer>();

            enemyManager = Locator.Get<EnemyManager>();

            if (hasSpecialEnemy) {

                vehicles = new List<Transform>();
                vehicleManager = GameObject.Find("NPCVehicles");

                if (vehicleManager) {

                    npcVehiclesExist = true;

                    // GetComponentsInChildren also returns the parent's own transform. The
                    // exact-name filter below keeps only the matching vehicles.
                    vehicleChildren = vehicleManager.GetComponentsInChildren<Transform>();

                    for(int i = 0; i < vehicleChildren.Length; i++) {
                        if (vehicleChildren[i].name == "Tank" || vehicleChildren[i].name == "NPC-Helicopter") {
                            vehicles.Add(vehicleChildren[i]);
                        }
                    }

                }else {

                    npcVehiclesExist = false;
                }
            }

            // If either lookup fails, the radar stays inactive. The buffer flag is already
            // cleared, so there is no retry until the next scene load.
            if (player && enemyManager) {
                StartTheRadar();
            }
        }
    }

    public void StartTheRadar() {

        DrawNav();

        if (hasSpecialEnemy && npcVehiclesExist) {
            DrawSpecialNav();
        }

        activeRadar = true;
    }

    // CLEAR ALL THE RADAR BLIPS
    void ClearRadar() {
        // Child count is read once. Destroy takes effect at the end of the frame, so indices stay
        // valid during the loop.
        for (int i = 0, nchild = transform.childCount; i < nchild; i++) {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    void Update() {

        // With radarBufferTime 1, configuration runs once, on the first frame where the
        // accumulated time exceeds one second.
        if (radarBufferTimeActivated) {

            startRadarTimeCounter += Time.deltaTime;

            if(startRadarTimeCounter > radarBufferTime) {

                radarBufferTimeActivated = false;

                ConfigureTheRadar();
            }
        }

        if (activeRadar) {

            checkHeightCounter += Time.deltaTime;

            // The counter is reset to 0 rather than reduced, so any leftover fraction of a period
            // is dropped.
            if (checkHeightCounter > timeForChecking) {

                CheckHeight();

                checkHeightCounter = 0;

            }

            // With mapRotation on, the whole radar turns with the player's yaw. Otherwise only the
            // compass turns, by the negative yaw.
            if (mapRotation) {
                transform.eulerAngles = new Vector3(0, 0, player.transform.eulerAngles.y);
            } else {
                navCompass.transform.eulerAngles = new Vector3(0, 0, -player.transform.eulerAngles.y);
            }

            UpdateNav();

        }

    }

    void CheckHeight() {

        for (int i = 0, nchild = navRadar.transform.childCount; i < nchild; i++) {

            Transform navBlip = navRadar.transform.GetChild(i); // radar

            // Every blip under navRadar is expected to have a NavBlipReference. Its child 0 is the
            // single "Arrow" object that DrawNav and DrawSpecialNav add.
            Transform target = navBlip.GetComponent<NavBlipReference>().m_NavBlipReference; // object reference to blip

            Transform blipArrow = navBlip.GetChild(0); // an arrow child ( currently pointing up but it can point down too )

            if (target) {
                // For example, with heightToCheck 5 and the player at y 10: a target at y 16 shows
                // the up arrow, one at y 3 shows the down arrow, and one between 5 and 15 shows
                // the normal blip.
                if (target.position.y > player.transform.position.y + heightToCheck) {

                    navBlip.gameObject.GetComponent<Image>().enabled = false;

                    blipArrow.GetComponent<Image>().sprite = upArrow;

                    // Vehicles are recognised by blip name. The blip name is built from
                    // target.gameObject, which carries the vehicle's name.
                    if (navBlip.name.Contains("Tank") || navBlip.name.Contains("Helicopter")) {

                        blipArrow.localScale = new Vector3(specialArrowSize, specialArrowSize, specialArrowSize);

                        blipArrow.GetComponent<Image>().color = specialUpArrowColor;

                    } else {

                        blipArrow.localScale = new Vector3(arrowsSize, arrowsSize, arrowsSize);

                        blipArrow.GetComponent<Image>().color = upArrowColor;

                    }

                    blipArrow.gameObject.SetActive(true);

                } else {


                    if (target.position.y < player.transform.position.y - heightToCheck) {

                        navBlip.gameObject.GetComponent<Image>().enabled = false;

                        blipArrow.GetComponent<Image>().sprite = downArrow;

                        if (navBlip.name.Contains("Tank") || navBlip.name.Contains("Helicopter")) {

                            blipArrow.localScale = new Vector3(specialArrowSize, specialArrowSize, specialArrowSize);

                            blipArrow.GetComponent<Image>().color = specialDownArrowColor;

                        } else {

                            blipArrow.localScale = new Vector3(arrowsSize, arrowsSize, arrowsSize);

                            blipArrow.GetComponent<Image>().color = downArrowColor; 

                        }


                        blipArrow.gameObject.SetActive(true);

                    } else {

                        // Inside the height band, the blip image is restored and the arrow is
                        // hidden.
                        navBlip.gameObject.GetComponent<Image>().enabled = true;

                        blipArrow.gameObject.SetActive(false);


                    }
                }
            }
        }
    }

    void UpdateNav() {

        for (int i = 0, nchild = navRadar.transform.childCount; i < nchild; i++) {

            Transform navBlip = navRadar.transform.GetChild(i);

            Transform target = navBlip.GetComponent<NavBlipReference>().m_NavBlipReference;

            if (target) {

                // Resets the blip to world identity rotation every frame, which cancels the
                // parent's map rotation so the sprite stays upright.
                navBlip.transform.rotation = Quaternion.LookRotation(Vector3.forward);

                // Compares squared lengths to avoid a square root. For example, a distance of 50
                // is checked against 2500.
                if (Vector3.SqrMagnitude(target.position - player.transform.position) <= distance * distance) {


                    if (!navBlip.gameObject.activeSelf) {
                        navBlip.gameObject.SetActive(true);
                    }

                    // The horizontal offset from GetNavPosition is used directly as local
                    // position, so one radar unit equals one world unit.
                    navBlip.localPosition = GetNavPosition(navBlip.GetComponent<NavBlipReference>().m_NavBlipReference.position);

                } else if (navBlip.GetComponent<NavBlipReference>().m_EdgeMode) {

                    navBlip.gameObject.SetActive(true);

                    // Edge mode keeps far targets visible on the rim. For example, an offset of
                    // (300, 400) with distance 100 becomes (60, 80).
                    navBlip.localPosition = GetNavPosition(navBlip.GetComponent<NavBlipReference>().m_NavBlipReference.position);

                    // EDGE THE ENEMIES THAT ARE FAR FROM THE GUNMAN
                    navBlip.localPosition = navBlip.localPosition.normalized * distance;

                } else {

                    // Out of range with edge mode off, the blip is hidden but kept, so it can
                    // reappear when the target comes back into range.
                    if (navBlip.gameObject.activeSelf) { 

                        navBlip.gameObject.SetActive(false);

                    }
                }

            }else if (navBlip.gameObject.activeSelf) {

                // A destroyed or missing target leaves its blip hidden rather than removed.
                navBlip.gameObject.SetActive(false);

            }

        }

    }

    void DrawNav() {

        // Walks the enemy manager by index up to its Children count and skips empty entries.
        for (int i = 0; i < enemyManager.Children; i++) {

            Transform target = enemyManager[i];

            if (!target) {
                continue;
            }

            GameObject navBlipReference = new GameObject();
            navBlipReference.name = "NavMesh_" + target.gameObject;
            navBlipReference.transform.parent = navRadar.transform;
            // Enemy blips are scaled to 0.05, half the 0.1 used for vehicle blips.
            navBlipReference.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
            navBlipReference.transform.localPosition = GetNavPosition(target.position);
            navBlipReference.AddComponent<Image>().sprite = navSprites;
            navBlipReference.AddComponent<NavBlipReference>().m_NavBlipReference = target;

            // The edge setting is copied onto each blip when it is created, so changing shouldEdge
            // later does not affect existing blips.
            if (shouldEdge) {
                navBlipReference.GetComponent<NavBlipReference>().m_EdgeMode = true;
            } else {
                navBlipReference.GetComponent<NavBlipReference>().m_EdgeMode = false;
            }

            // Out-of-range targets start hidden. UpdateNav reactivates them once they are in range
            // or in edge mode.
            if (Vector3.SqrMagnitude(player.transform.position - target.position) > distance * distance) {

                navBlipReference.SetActive(false);
            }

            // The arrow starts with the up sprite and is hidden. CheckHeight later swaps its
            // sprite, color and scale.
            GameObject upArrowRef = new GameObject();
            upArrowRef.name = "Arrow";
            upArrowRef.transform.parent = navBlipReference.transform;
            upArrowRef.transform.localScale = new Vector3(arrowsSize, arrowsSize, arrowsSize);
            upArrowRef.transform.localPosition = Vector3.zero;
            upArrowRef.transform.localEulerAngles = new Vector3(0, 0, 0);
            upArrowRef.AddComponent<Image>().sprite = upArrow;
            upArrowRef.GetComponent<Image>().color = upArrowColor;

            upArrowRef.SetActive(false);

        }

    }

    void DrawSpecialNav() {
        // Vehicles is only filled by ConfigureTheRadar when hasSpecialEnemy is set, hence the null
        // check.
        if (vehicles != null && vehicles.Count > 0) {

            foreach (Transform target in vehicles) {

                // Vehicles that are destroyed or inactive at build time get no blip, and they stay
                // off the radar until it is rebuilt.
                if (target && target.gameObject.activeInHierarchy && target.gameObject.name != "WayPoints") {

                    GameObject navBlipReference = new GameObject();
                    navBlipReference.name = "NavMesh_" + target.gameObject;
                    navBlipReference.transform.parent = navRadar.transform;
                    navBlipReference.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                    navBlipReference.transform.localPosition = GetNavPosition(target.position);
                    navBlipReference.AddComponent<Image>().sprite = navSprites;
                    navBlipReference.GetComponent<Image>().color = specialEnemyColor;
                    navBlipReference.AddComponent<NavBlipReference>().m_NavBlipReference = target;

                    if (shouldEdge) {
                        navBlipReference.GetComponent<NavBlipReference>().m_EdgeMode = true;
                    } else {
                        navBlipReference.GetComponent<NavBlipReference>().m_EdgeMode = false;
                    }

                    if (Vector3.SqrMagnitude(player.transform.position - target.position) > distance * distance) {

                        navBlipReference.SetActive(false);
                    }

                    GameObject upArrowRef = new GameObject();
                    upArrowRef.name = "Arrow";
                    upArrowRef.transform.parent = navBlipReference.transform;
                    upArrowRef.transform.localScale = new Vector3(specialArrowSize, specialArrowSize, specialArrowSize);
                    upArrowRef.transform.localPosition = Vector3.zero;
                    upArrowRef.transform.localEulerAngles = new Vector3(0, 0, 0);
                    upArrowRef.AddComponent<Image>().sprite = upArrow;
                    upArrowRef.GetComponent<Image>().color = specialUpArrowColor;

                    upArrowRef.SetActive(false);
                }

            }
        }
    }

    /// <summary>
    /// Projects onto the ground plane: world x becomes radar x, world z becomes radar y, and height
    /// is dropped, since CheckHeight handles it. For example, player (10,0,10) and target (13,5,6)
    /// give (3,-4).
    /// </summary>
    Vector2 GetNavPosition(Vector3 position) {

        Vector3 direction = position - player.transform.position;

        Vector2 backPosition = new Vector2(direction.x, direction.z);

        return backPosition;
    }

}
