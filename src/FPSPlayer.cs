/*
 * Runs the first-person player's state on a Unity MonoBehaviour: health, hunger and thirst, pause
 * and bullet time, zoom, crosshair and pickup prompts, death, and a level timer. Start gathers
 * sibling components and UI services from Locator, resets time scale and layer collisions, sets
 * the health cap from a purchased item and fades the level in. Update drives pause, bullet time,
 * regeneration and the hunger and thirst ticks. FixedUpdate handles restart, zoom state, crosshair
 * visibility and a camera line cast that picks the pickup prompt. ApplyDamage, HealPlayer and the
 * regen step share hitPoints, maxHP and timeLastDamaged, while StartClock runs as a coroutine
 * keeping elapsed time and a per-level countdown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FPSPlayer : MonoBehaviour
{
	/// <summary>
	/// Health cap used by HealPlayer and the health bar; Start sets it to 100, or to 200 when the
	/// double_hp item is owned.
	/// </summary>
	public float maxHP = 100f;
	LaunchController launchController;

	private UIManager managerUI;
	private UIGamePlay gamePlayUI;

	[ReadOnly] public GUIStyle GameStyle;
	[HideInInspector] public Ironsights IronsightsComponent;
	[HideInInspector] public InputControl InputComponent;
	[HideInInspector] public FPSRigidBodyWalker FPSWalkerComponent;
	[HideInInspector] public PlayerWeapons weaponManager;
	[HideInInspector] public WorldRecenter WorldRecenterComponent;
	[HideInInspector] public Weapon WeaponBehaviorComponent;
	[HideInInspector] public SmoothMouseLook MouseLookComponent;
	[HideInInspector] public WeaponEffects WeaponEffectsComponent;
	/// <summary>
	/// Objects whose scripts are all disabled when the player holds restart.
	/// </summary>
	[HideInInspector] public GameObject[] children;
	[HideInInspector] public GameObject weaponCameraObj;
	[HideInInspector] public GameObject weaponObj;
	/// <summary>
	/// Blood overlay that is enabled and reset by every source of damage.
	/// </summary>
	public Image painFadeObj;
	[HideInInspector] public GameObject levelLoadFadeObj;
	[HideInInspector] public GameObject hungerGuiObj;
	[HideInInspector] public GameObject hungerGuiObjInstance;
	[HideInInspector] public GameObject thirstGuiObj;
	[HideInInspector] public GameObject thirstGuiObjInstance;
	[HideInInspector] public GameObject helpGuiObj;
	[HideInInspector] public GameObject helpGuiObjInstance;
	[HideInInspector] private AudioSource[] aSources;
	Transform cameraTransform;

	/// <summary>
	/// Current health; only HealPlayer clamps it, and only at the top, so lethal hits can leave it
	/// below zero.
	/// </summary>
	[ReadOnly] public float hitPoints = 100f;
	[ReadOnly] public float maximumHitPoints = 200f;
	[ReadOnly] public bool regenerateHealth;
	[ReadOnly] public float maxRegenHealth = 100f;
	[ReadOnly] public float healthRegenDelay = 7f;
	[ReadOnly] public float healthRegenRate = 25f;
	/// <summary>
	/// Time of the last damage; regeneration waits healthRegenDelay seconds past it.
	/// </summary>
	private float timeLastDamaged;

	[ReadOnly] public bool usePlayerHunger;
	float maxHungerPoints = 100f;
	[ReadOnly] public float hungerInterval = 7f;
	/// <summary>
	/// Rises by one per hungerInterval up to maxHungerPoints, and reaching the maximum is what
	/// triggers starve damage, so higher means hungrier.
	/// </summary>
	[HideInInspector] public float hungerPoints;
	float lastHungerTime;
	float lastStarveTime;
	[ReadOnly] public float starveInterval = 3f;
	[ReadOnly] public float starveAmt = -5f;

	[ReadOnly] public bool usePlayerThirst;
	float maxThirstPoints = 100f;
	[ReadOnly] public float thirstInterval = 7f;
	[HideInInspector] public float thirstPoints;
	float lastThirstTime;
	float lastThirstDamTime;
	[ReadOnly] public float thirstDamInterval = 3f;
	[ReadOnly] public float thirstDamAmt = -5f;

	[ReadOnly] public bool allowBulletTime = true;

	public bool showHelpText;
	/// <summary>
	/// Earliest time the next pain sound may play; ApplyDamage pushes it 0.5 to 0.75 s ahead after
	/// each sound.
	/// </summary>
	float gotHitTimer = -1f;
	Color PainColor = new Color(0.221f, 0f, 0f, 0.44f);
	[ReadOnly] public Texture2D painTexture;
	Color painFadeColor;
	[ReadOnly] public float painScreenKickAmt = 0.016f;

	[ReadOnly] public float bulletTimeSpeed = 0.35f;
	/// <summary>
	/// Time scale saved when pausing and restored on the next pause press.
	/// </summary>
	float pausedTime;
	[HideInInspector] public bool bulletTimeActive;

	/// <summary>
	/// False while zoomed; its change back to true stamps zoomStopTime, which holds off the
	/// crosshair's return for 0.2 s.
	/// </summary>
	bool zoomBtnState = true;
	float zoomStopTime;
	[HideInInspector] public bool zoomed;
	/// <summary>
	/// zoomStart and zoomEnd are the times of the last press and release; the two State flags make
	/// each one be stamped once per press or release.
	/// </summary>
	float zoomStart = -2f;
	bool zoomStartState;
	float zoomEnd;
	bool zoomEndState;
	/// <summary>
	/// Press length, scaled by time scale, that separates a tap from a hold; Update resets it every
	/// frame from the Ironsights zoom mode.
	/// </summary>
	float zoomDelay = 0.4f;

	[ReadOnly] public bool crosshairEnabled = true;
	/// <summary>
	/// Tracks whether the crosshair was hidden for reload or zoom, so it is switched back on only
	/// once.
	/// </summary>
	bool crosshairVisibleState = true;
	/// <summary>
	/// True while the tap icon replaces the crosshair; UpdateReticle keeps it in step.
	/// </summary>
	bool crosshairTextureState;
	[ReadOnly] public bool useSwapReticle = true;
	[ReadOnly] public LayerMask rayMask;
	/// <summary>
	/// True only when the use input was not held in the previous FixedUpdate, so holding the button
	/// triggers a pickup once.
	/// </summary>
	bool pickUpBtnState = true;
	[HideInInspector] public bool restarting;

	[ReadOnly] public AudioClip painLittle;
	[ReadOnly] public AudioClip painBig;
	[ReadOnly] public AudioClip painDrown;
	[ReadOnly] public AudioClip gasp;
	[ReadOnly] public AudioClip catchBreath;
	[ReadOnly] public AudioClip die;
	[ReadOnly] public AudioClip dieDrown;
	[ReadOnly] public AudioClip jumpfx;
	[ReadOnly] public AudioClip enterBulletTimeFx;
	[ReadOnly] public AudioClip exitBulletTimeFx;

	private int m_CurrentMinutes;
	private int m_CurrentSeconds;
	private string m_Timer;
	private int countingDownMinutes;
	private int countingDownSeconds;

	private GUIStyle m_BackgroundGUI;

	[HideInInspector] public bool invencibilityActive = false;

	/// <summary>
	/// One-time revive granted by the double_hp item; ApplyDamage spends it on the first lethal
	/// hit.
	/// </summary>
	bool freeRevive = false;

	/// <summary>
	/// Remaining time of the level countdown, kept by StartClock.
	/// </summary>
	public int CountingDownMinutes
	{
		get
		{
			return this.countingDownMinutes;
		}
	}

	public int CountingDownSeconds
	{
		get
		{
			return this.countingDownSeconds;
		}
	}

	private void Awake()
	{
	  // Registers in Awake so other components can fetch this player from Locator during their own
	  // Start.
	  Locator.Add(this, true);
	}

	private void Start()
	{
		launchController = Locator.Get<LaunchController>();
		managerUI = Locator.Get<UIManager>();
		gamePlayUI = Locator.Get<UIGamePlay>();
		cameraTransform = Camera.main.transform;
		IronsightsComponent = GetComponent(typeof(Ironsights)) as Ironsights;
		InputComponent = GetComponent(typeof(InputControl)) as InputControl;
		FPSWalkerComponent = GetComponent(typeof(FPSRigidBodyWalker)) as FPSRigidBodyWalker;
		weaponManager = weaponObj.GetComponent(typeof(PlayerWeapons)) as PlayerWeapons;
		WorldRecenterComponent = GetComponent(typeof(WorldRecenter)) as WorldRecenter;
		// Mouse look is taken from the camera's parent here; ReenableCamera falls back to the
		// camera itself.
		MouseLookComponent = (cameraTransform.parent.transform.GetComponent(typeof(SmoothMouseLook)) as SmoothMouseLook);
		WeaponEffectsComponent = weaponObj.GetComponent(typeof(WeaponEffects)) as WeaponEffects;

		// Font scales with screen width, e.g. 1920 / 35 gives 54 by integer division.
		this.GameStyle.fontSize = Screen.width / 35;

		//Debug timer setup
		m_BackgroundGUI = new GUIStyle();
		m_BackgroundGUI.normal.textColor = Color.black;
		m_BackgroundGUI.font = GameStyle.font;
		m_BackgroundGUI.fontSize = GameStyle.fontSize;
		m_BackgroundGUI.fontStyle = FontStyle.Bold;
		// Starts the level timer coroutine, which ends at once in the tutorial or without a
		// TimeManager.
		StartCoroutine(StartClock());

		// Stores the respawn point 1.5 units above the start position, read back by ReturnToStart.
		Data.PlayerSpawnPoint(transform.position + Vector3.up * 1.5f);
		Data.PlayerSpawnRotation(transform.rotation);

		// Resets time scale, which an earlier pause or bullet time could have left below 1.
		Time.timeScale = 1;

		// These layer pairs stop colliding for the rest of the session, since the setting is
		// global to the physics engine.
		Physics.IgnoreLayerCollision(11, 12);
		Physics.IgnoreLayerCollision(12, 12);
		Physics.IgnoreLayerCollision(11, 9);
		Physics.IgnoreLayerCollision(9, 13);
		Physics.IgnoreLayerCollision(8, 2);
		Physics.IgnoreLayerCollision(8, 13);
		Physics.IgnoreLayerCollision(8, 12);
		Physics.IgnoreLayerCollision(8, 11);
		Physics.IgnoreLayerCollision(8, 10);
		Physics.IgnoreLayerCollision(8, 9);

		maxHP = 100f;
		freeRevive = false;
		// The double_hp item doubles the cap to 200 and grants one free revive in ApplyDamage.
		if (launchController.GetABI(AdBlockItem.double_hp)) {
			maxHP = 200f;
			freeRevive = true;
		}
		hitPoints = maxHP;

		GameObject levelLoadFade = (GameObject)Instantiate(levelLoadFadeObj);
		LevelLoadFade fadeScript = levelLoadFade.GetComponent(typeof(LevelLoadFade)) as LevelLoadFade;
		fadeScript.FadeAndLoadLevel(Color.black, 2, true);

		if (showHelpText)
		{
			helpGuiObjInstance = (GameObject)Instantiate(helpGuiObj, Vector3.zero, transform.rotation);
		}

		if (UIInformationManager.Instance && UIInformationManager.Instance.m_HealthText) {
			UIInformationManager.Instance.m_HealthText.text = "血量: " + hitPoints.ToString();
		}
		managerUI.SetHealth(hitPoints, maxHP);

		if (usePlayerHunger)
		{
			hungerGuiObjInstance = (GameObject)Instantiate(hungerGuiObj, Vector3.zero, transform.rotation);

			HungerText hungerText = hungerGuiObjInstance.GetComponent(typeof(HungerText)) as HungerText;
			HungerText[] hungerTextArray = hungerGuiObjInstance.GetComponentsInChildren<HungerText>();

			// Hunger and thirst GUIs take the value on the root component and on the second
			// component found among the instance's children.
			hungerText.hungerGui = hungerPoints;
			hungerTextArray[1].hungerGui = hungerPoints;
		}

		if (usePlayerThirst)
		{
			thirstGuiObjInstance = (GameObject)Instantiate(thirstGuiObj, Vector3.zero, transform.rotation);

			ThirstText thirstText = thirstGuiObjInstance.GetComponent(typeof(ThirstText)) as ThirstText;
			ThirstText[] thirstTextArray = thirstGuiObjInstance.GetComponentsInChildren<ThirstText>();

			thirstText.thirstGui = thirstPoints;
			thirstTextArray[1].thirstGui = thirstPoints;
		}
	}

	public void ReturnToStart()
	{
		Rigidbody player = GetComponent<Rigidbody>();
		CameraKick cameraKickScript = Locator.Get<CameraKick>();

		Vector3 spawnPos = Data.PlayerSpawnPoint();

		// if we have a rigidbody, then make sure the position is updated within the physics system
		if (player) {
			player.MovePosition(spawnPos);
			player.velocity = Vector3.zero;
		}
		// The transform is also set directly so the position changes at once, with or without a
		// rigidbody.
		transform.position = spawnPos;

		cameraKickScript.Respawn();
	}

	private void Update()
	{
		// First AudioSource on the player carries the bullet time sounds and pitch.
		AudioSource audioManager = GetComponents<AudioSource>()[0];

		// ##### PAUSING
		if (InputComponent.pausePress)
		{
			// A pause press toggles: store the current scale and freeze, or restore the stored
			// one.
			if (Time.timeScale > 0)
			{
				pausedTime = Time.timeScale;
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = pausedTime;
			}
		}

		if (allowBulletTime)
		{
			if (InputComponent.bulletTimePress)
			{
				if (!bulletTimeActive)
				{
					audioManager.clip = enterBulletTimeFx;
					audioManager.PlayOneShot(audioManager.clip, 1);
					bulletTimeActive = true;
				}
				else
				{
					audioManager.clip = exitBulletTimeFx;
					audioManager.PlayOneShot(audioManager.clip, 1);
					bulletTimeActive = false;
				}
			}
			// Pitch follows time scale, so sounds slow in bullet time and fall to 0 while paused.
			audioManager.pitch = Time.timeScale;

			// Time scale is left alone while paused, so pause wins over bullet time.
			if (Time.timeScale > 0)
			{
				if (bulletTimeActive)
				{
					// Moves 3 × deltaTime per frame toward bulletTimeSpeed; deltaTime itself
					// shrinks with the scale, so the slowdown eases in.
					Time.timeScale = Mathf.MoveTowards(Time.timeScale, bulletTimeSpeed, Time.deltaTime * 3);
				}
				else
				{
					// Snaps to 1 once within 0.05, e.g. 0.96 jumps straight to 1 instead of
					// creeping the last step.
					if (1 - Mathf.Abs(Time.timeScale) > 0.05f)
					{
						Time.timeScale = Mathf.MoveTowards(Time.timeScale, 1, Time.deltaTime * 3);
					}
					else
					{
						Time.timeScale = 1f;
					}
				}
			}
		}


		// Tap gives 0 s, so any release ends zoom; toggle gives 999 s, so a release practically
		// never does; both gives 0.4 s, letting short presses latch and longer ones act as hold.
		switch (IronsightsComponent.zoomMode)
		{
			case Ironsights.zoomType.tap:
				zoomDelay = 0.0f;
				break;

			case Ironsights.zoomType.toggle:
				zoomDelay = 999.0f;
				break;

			case Ironsights.zoomType.both:
				zoomDelay = 0.4f;
				break;
		}


		// ### REGEN
		if (regenerateHealth && hitPoints < maxRegenHealth && timeLastDamaged + healthRegenDelay < Time.time)
		{
			HealPlayer(healthRegenRate * Time.deltaTime);
		}

		// ##### Hunger & Thirst.
		if (usePlayerHunger)
		{
			// Hunger rises by one each interval; UpdateHunger restamps lastHungerTime and does
			// nothing once health is below 1.
			if (lastHungerTime + hungerInterval < Time.time)
			{
				UpdateHunger(1f);
			}

			// At full hunger, every starveInterval HealPlayer with the negative starveAmt drains
			// health, e.g. 100 to 95 with -5, and shows the blood overlay; death is then left to
			// the OnGUI prompt.
			if (hungerPoints == maxHungerPoints && lastStarveTime + starveInterval < Time.time && hitPoints > 0)
			{
				HealPlayer(starveAmt);
				painFadeObj.gameObject.SetActive(true);
				painFadeObj.gameObject.GetComponent<BloodController>().ResetFade();

				// Stamping the damage time also holds off regeneration.
				timeLastDamaged = Time.time;
				lastStarveTime = Time.time;
			}
		}

		if (usePlayerThirst)
		{
			if (lastThirstTime + thirstInterval < Time.time)
			{
				UpdateThirst(1f);
			}

			// Thirst drains health the same way, but calls Die directly once health falls below 1.
			if (thirstPoints == maxThirstPoints && lastThirstDamTime + thirstDamInterval < Time.time && hitPoints > 0)
			{
				HealPlayer(thirstDamAmt);
				painFadeObj.gameObject.SetActive(true);
				painFadeObj.gameObject.GetComponent<BloodController>().ResetFade();

				if (hitPoints < 1f)
				{
					Die();
				}

				timeLastDamaged = Time.time;
				lastThirstDamTime = Time.time;
			}
		}
	}

	// The starved player's prompt: GUI calls work only in OnGUI.
	private void OnGUI()
	{
		// Drawn every GUI pass while starved and below 1 health; Yes heals 100 through HealPlayer,
		// after a rewarded ad unless ads are off, and No sends Die to this object.
		if (usePlayerHunger && hungerPoints == maxHungerPoints && hitPoints < 1f)
		{
			GUI.Label(new Rect(Screen.width * 0.25f, Screen.height * 0.2f, Screen.width * 0.5f, Screen.height * 0.11f), "You just died", GameStyle);
			GUI.Label(new Rect(Screen.width * 0.25f, Screen.height * 0.35f, Screen.width * 0.5f, Screen.height * 0.11f), "Want to earn Health by watching an awesome Video Game Trailer?", GameStyle);

			if (GUI.Button(new Rect(Screen.width * 0.2f, Screen.height * 0.65f, Screen.width * 0.1f, Screen.height * 0.11f), "Yes", GameStyle))
			{
				if (!launchController.NoAds) {
					IronSourceAdManager.Instance.ShowRewardedAd(null);
				}
				HealPlayer(100f);
			}
			if (GUI.Button(new Rect(Screen.width * 0.55f, Screen.height * 0.65f, Screen.width * 0.1f, Screen.height * 0.11f), "No", GameStyle))
			{
				SendMessage("Die");
			}
		}
	}

	private void FixedUpdate()
	{
		// Active weapon's settings gate zooming, crosshair hiding and the reload timing below.
		Weapon weaponLib = weaponManager.activeWeapon;

		//##### RESTART
		if (InputComponent.restartHold)
		{
			Time.timeScale = 1;
			GameObject levelLoadFade = (GameObject)Instantiate(levelLoadFadeObj);
			LevelLoadFade fadeScript = levelLoadFade.GetComponent(typeof(LevelLoadFade)) as LevelLoadFade;
			fadeScript.FadeAndLoadLevel(Color.black, 2, false);
			restarting = true;

			// Disable all scripts apart from this script to stop double hits
			foreach (GameObject currentChild in children)
			{
				// Covers components on nested children as well.
				var scriptsOnChild = currentChild.GetComponentsInChildren(typeof(MonoBehaviour));
				foreach (MonoBehaviour oneScript in scriptsOnChild)
				{
					if (oneScript != null)
					{
						oneScript.enabled = false;
					}
				}
			}

		}

		// Zoom logic
		if (InputComponent.zoomHold && weaponLib.canZoom && !IronsightsComponent.reloading && !FPSWalkerComponent.proneMove && !FPSWalkerComponent.hideWeapon)
		{
			if (!zoomStartState)
			{
				zoomStart = Time.time;
				zoomStartState = true;
				zoomEndState = false;
				//Tap zoom
				if (zoomEnd - zoomStart < zoomDelay * Time.timeScale)
				{
					if (!zoomed)
					{
						zoomed = true;
					}
					else
					{
						zoomed = false;
					}
				}
			}
		}
		else
		{
			if (!zoomEndState)
			{
				zoomEnd = Time.time;
				zoomEndState = true;
				zoomStartState = false;
				//Hold zoom
				if (zoomEnd - zoomStart > zoomDelay * Time.timeScale)
				{
					zoomed = false;
				}
			}
		}

		// Going prone drops zoom and marks the button as released.
		if (FPSWalkerComponent.proneMove)
		{
			zoomEndState = true;
			zoomStartState = false;
			zoomed = false;
		}

		//Zoom delay when tap
		if (zoomed)
		{
			zoomBtnState = false;
		}
		else
		{
			if (!zoomBtnState)
			{
				zoomStopTime = Time.time;
				zoomBtnState = true;
			}
		}

		//Crosshair adjustment while reloading and zooming
		if (IronsightsComponent.reloading || zoomed)
		{
			//Turn off cross hair while reloading
			if (weaponLib.meleeSwingDelay == 0 && !weaponLib.unarmed && crosshairVisibleState)
			{
				gamePlayUI.crosshairs.gameObject.SetActive(false);
				crosshairVisibleState = false;
			}
		}
		else if ((weaponLib.bulletsPerClip != weaponLib.bulletsToReload && weaponLib.reloadLastStartTime + weaponLib.reloadLastTime < Time.time) || weaponLib.bulletsPerClip == weaponLib.bulletsToReload)
		{
			//Turn on cross hair after reloading
			if (!crosshairVisibleState && zoomStopTime + 0.2f < Time.time)
			{
				gamePlayUI.crosshairs.gameObject.SetActive(true);
				crosshairVisibleState = true;
			}
		}

		// Records whether the line cast ran; if not, the crosshair is restored below.
		bool reticleChecked = false;

		//### CAMERA RAYCAST FOR PICKUP
		if (!IronsightsComponent.reloading && !weaponLib.lastReload && !weaponManager.switching && !FPSWalkerComponent.holdingObject)
		{
			if (!FPSWalkerComponent.canRun || FPSWalkerComponent.inputY == 0)
			{
				if (FPSWalkerComponent.sprintStopTime + 0.4f < Time.time)
				{
					reticleChecked = true;
					Vector3 sp = cameraTransform.position;
					// Ray length comes from the walker's RayCastHeight.
					Vector3 ep = cameraTransform.position + cameraTransform.forward * FPSWalkerComponent.RayCastHeight;
					RaycastHit hit;

					if (Physics.Linecast(sp, ep, out hit))
					{
						// Only colliders tagged Usable get a prompt; anything else restores the
						// crosshair if the icon was showing.
						if (hit.collider.gameObject.tag == "Usable")
						{
							//Controls
							if (pickUpBtnState && InputComponent.useHold)
							{
								// Both messages travel up the parent chain and need no receiver,
								// so the target may handle either one.
								hit.collider.SendMessageUpwards("PickUpItem", SendMessageOptions.DontRequireReceiver);
								hit.collider.SendMessageUpwards("ActivateObject", SendMessageOptions.DontRequireReceiver);
								pickUpBtnState = false;
								FPSWalkerComponent.cancelSprint = true;
							}

							//Tap or Swap Reticle to be shown
							if (pickUpBtnState)
							{
								if (hit.collider.gameObject.GetComponent(typeof(WeaponPickupC17)))
								{
									WeaponPickupC17 pickupLib = hit.collider.gameObject.GetComponent(typeof(WeaponPickupC17)) as WeaponPickupC17;
									Weapon wepLib = weaponManager.Settings[pickupLib.weaponID];

									// With every slot taken and the weapon counting toward the
									// total, a locked weapon that won't duplicate shows the swap
									// sprite, or the tap sprite when useSwapReticle is off.
									if (weaponManager.totalWeapons == weaponManager.maxWeapons && wepLib.addsToTotalWeaps)
									{
										//Logic if can swap
										if (!wepLib.unlocked && !wepLib.dropWillDupe)
										{
											if (!useSwapReticle)
											{
												if (pickupLib.weaponPickupReticle)
												{
													UISetTapElement(true, true, gamePlayUI.tapSprite);
												}
												else
												{
													UISetTapElement(true, true, gamePlayUI.tapSprite);
												}
											}
											else
											{
												UISetTapElement(true, true, gamePlayUI.swapSprite);
											}
										}
										else
										{
											//Logic if can not swap anymore
											if (!pickupLib.removeOnUse)
											{
												UISetTapElement(true, false, gamePlayUI.swapSprite);
											}
											else
											{
												if (pickupLib.weaponPickupReticle)
												{
													UISetTapElement(true, true, gamePlayUI.tapSprite);
												}
												else
												{
													UISetTapElement(true, true, gamePlayUI.tapSprite);
												}
											}
										}
									}
									else
									{
										// With room in the inventory, a locked weapon or a
										// removable pickup shows tap with a label; otherwise the
										// label is hidden.
										if ((!wepLib.unlocked && !wepLib.dropWillDupe) || pickupLib.removeOnUse)
										{
											if (pickupLib.weaponPickupReticle)
											{
												UISetTapElement(true, true, gamePlayUI.tapSprite);
											}
											else
											{
												UISetTapElement(true, true, gamePlayUI.tapSprite);
											}
										}
										else
										{
											UISetTapElement(true, false, gamePlayUI.tapSprite);
										}
									}
								}
								else if (hit.collider.gameObject.GetComponent(typeof(HealthPickup)) as HealthPickup)
								{
									if (hit.collider.gameObject.GetComponent<HealthPickup>().healthPickupReticle)
									{
										UISetTapElement(true, true, gamePlayUI.tapSprite);
									}
									else
									{
										UISetTapElement(true, true, gamePlayUI.tapSprite);
									}
								}
								else if (hit.collider.gameObject.GetComponent(typeof(AmmoPickupC17)) as AmmoPickupC17)
								{
									if (hit.collider.gameObject.GetComponent<AmmoPickupC17>().ammoPickupReticle)
									{
										UISetTapElement(true, true, gamePlayUI.tapSprite);
									}
									else
									{
										UISetTapElement(true, true, gamePlayUI.tapSprite);
									}
								}
								else
								{
									UISetTapElement(true, true, gamePlayUI.tapSprite);
								}
							}
							// Any Usable hit switches from crosshair to icon.
							UpdateReticle(false);
						}
						else
						{
							if (crosshairTextureState)
							{
								UpdateReticle(true);
							}
						}
					}
					else
					{
						if (crosshairTextureState)
						{
							UpdateReticle(true);
						}
					}
				}
			}
		}
		// Puts the crosshair back whenever the cast was skipped while the icon was up.
		if (!reticleChecked && crosshairTextureState)
		{
			UpdateReticle(true);
		}

		// Stored for the next step's press check.
		if (InputComponent.useHold)
		{
			pickUpBtnState = false;
		}
		else
		{
			pickUpBtnState = true;
		}
	}

	/// <summary>
	/// false shows the tap icon and label and hides the crosshair; true does the reverse, and
	/// crosshairTextureState records which one is on.
	/// </summary>
	private void UpdateReticle(bool reticleType)
	{
		//false == icon
		if (!reticleType)
		{
			gamePlayUI.tapIcon.gameObject.SetActive(true);
			gamePlayUI.tapLabel.gameObject.SetActive(true);
			gamePlayUI.crosshairs.gameObject.SetActive(false);
			crosshairTextureState = true;
		}
		//true == crosshairs
		else
		{
			gamePlayUI.tapIcon.gameObject.SetActive(false);
			gamePlayUI.tapLabel.gameObject.SetActive(false);
			gamePlayUI.crosshairs.gameObject.SetActive(true);
			crosshairTextureState = false;
		}
	}

	/// <summary>
	/// Also takes negative amounts for starvation and thirst damage; only the top is clamped, e.g.
	/// 190 + 25 with a 200 cap gives 200, while 3 - 5 gives -2.
	/// </summary>
	public void HealPlayer(float healAmt)
	{
		if (hitPoints + healAmt > maxHP)
		{
			hitPoints = maxHP;
		}
		else
		{
			hitPoints = hitPoints + healAmt;
		}

		// Text and bar show the rounded value; the text turns red at 25 or less, yellow at 40 or
		// less and white above, e.g. 30 is yellow.
		UIInformationManager.Instance.m_HealthText.text = "血量: " + Mathf.Round(hitPoints).ToString();
		managerUI.SetHealth(Mathf.Round(hitPoints), maxHP);

		if (hitPoints <= 25) {
			UIInformationManager.Instance.m_HealthText.color = Color.red;
		}
		else if (hitPoints <= 40)
		{
			UIInformationManager.Instance.m_HealthText.color = Color.yellow;
		}
		else
		{
			UIInformationManager.Instance.m_HealthText.color = Color.white;
		}
	}

	/// <summary>
	/// Adds hungerAmt capped at maxHungerPoints, does nothing below 1 health, and needs the hunger
	/// GUI instance made in Start, so it works only with usePlayerHunger on.
	/// </summary>
	public void UpdateHunger(float hungerAmt)
	{
		if (hitPoints < 1f)
		{
			return;
		}

		HungerText hungerText = hungerGuiObjInstance.GetComponent(typeof(HungerText)) as HungerText;
		HungerText[] hungerTextArray = hungerGuiObjInstance.GetComponentsInChildren<HungerText>();

		if (hungerPoints + hungerAmt > maxHungerPoints)
		{
			hungerPoints = maxHungerPoints;
		}
		else
		{
			hungerPoints = hungerPoints + hungerAmt;
		}

		hungerText.hungerGui = Mathf.Round(hungerPoints);
		hungerTextArray[1].hungerGui = Mathf.Round(hungerPoints);
		// Colour grows more urgent as hunger rises: its own colour up to 65, yellow up to 85, red
		// above.
		if (hungerPoints <= 65f)
		{
			hungerText.GetComponent<GUIText>().material.color = hungerText.textColor;
		}
		else if (hungerPoints <= 85f)
		{
			hungerText.GetComponent<GUIText>().material.color = Color.yellow;
		}
		else
		{
			hungerText.GetComponent<GUIText>().material.color = Color.red;
		}
		// Restamping here spaces the automatic ticks in Update.
		lastHungerTime = Time.time;
	}

	/// <summary>
	/// Mirrors UpdateHunger for thirst, with the same cap, thresholds and GUI requirement.
	/// </summary>
	public void UpdateThirst(float thirstAmt)
	{
		if (hitPoints < 1f)
		{
			return;
		}

		ThirstText thirstText = thirstGuiObjInstance.GetComponent(typeof(ThirstText)) as ThirstText;
		ThirstText[] thirstTextArray = thirstGuiObjInstance.GetComponentsInChildren<ThirstText>();

		if (thirstPoints + thirstAmt > maxThirstPoints)
		{
			thirstPoints = maxThirstPoints;
		}
		else
		{
			thirstPoints = thirstPoints + thirstAmt;
		}

		thirstText.thirstGui = Mathf.Round(thirstPoints);
		thirstTextArray[1].thirstGui = Mathf.Round(thirstPoints);
		if (thirstPoints <= 65f)
		{
			thirstText.GetComponent<GUIText>().material.color = thirstText.textColor;
		}
		else if (thirstPoints <= 85f)
		{
			thirstText.GetComponent<GUIText>().material.color = Color.yellow;
		}
		else
		{
			thirstText.GetComponent<GUIText>().material.color = Color.red;
		}
		lastThirstTime = Time.time;
	}

	/// <summary>
	/// Ignored while invencibilityActive is set by setInvencibilityTimer.
	/// </summary>
	public void ApplyDamage(int damage)
	{
		if (invencibilityActive)
		{
			return;
		}

		// A lethal hit first spends the free revive: health refills to maxHP, a toast is shown
		// through the current Android activity's ShowToast method, and no damage is applied.
		if (hitPoints - damage <= 0)
		{
			if (freeRevive) {
				hitPoints = maxHP;
				freeRevive = false;
				AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call ("ShowToast", "自动复活");
				return;
			}
			// Otherwise the save-me panel is shown.
			managerUI.AdsCount = 0;
			if (managerUI.AdsCount < 3 || launchController.IAPWeapons) {
				managerUI.saveMe.gameObject.SetActive(true);
				managerUI.removeAds.gameObject.SetActive(false);
				if (freeRevive) {
					freeRevive = false;
					managerUI.m_SaveLifeButton.SaveLifeAuto();
				}
			} else {
				managerUI.removeAds.gameObject.SetActive(true);
				managerUI.saveMe.gameObject.SetActive(false);
			}

			// Without the double_hp item it is offered: confirming the alert starts a purchase,
			// and a successful one saves the item, raises the cap to 200 and runs the automatic
			// save-life.
			if (!launchController.GetABI(AdBlockItem.double_hp)) {
				LaunchController.PayResult res = new LaunchController.PayResult();
				res.success_event = delegate {
					LaunchController.PayResult r = new LaunchController.PayResult();
					r.success_event = delegate {
						launchController.SaveABI(AdBlockItem.double_hp, true);
						maxHP = 200f;
						managerUI.m_SaveLifeButton.SaveLifeAuto();
					};
					launchController.Buy(1800, "血量翻倍礼包", r);
				};
				launchController.ShowAlert("是否购买血量翻倍礼包?", res);
			}
		}

		// Damage still lands after the lethal-hit panels; once health is below 1, further hits
		// reach only the panel logic above.
		if (hitPoints < 1f)
		{
			return;
		}

		timeLastDamaged = Time.time;
		// Armor scales the hit, e.g. 30 damage at armor 1 takes 30 × 0.67 = 20.1.
		hitPoints = hitPoints - (damage * (1 - (0.33f * PowerUp.armor)));

		UIInformationManager.Instance.m_HealthText.text = "血量: " + Mathf.Round(hitPoints).ToString();
		managerUI.SetHealth(Mathf.Round(hitPoints), maxHP);
		if (hitPoints <= 25) {
			UIInformationManager.Instance.m_HealthText.color = Color.red;
		}
		else if (hitPoints <= 40)
		{
			UIInformationManager.Instance.m_HealthText.color = Color.yellow;
		}
		else
		{
			UIInformationManager.Instance.m_HealthText.color = Color.white;
		}

		painFadeObj.gameObject.SetActive(true);
		painFadeObj.gameObject.GetComponent<BloodController>().ResetFade();

		// Pain sounds are throttled by gotHitTimer; the big one plays below 40 health or above 30
		// damage, and a drowning sound replaces both while holding breath.
		if (!FPSWalkerComponent.holdingBreath)
		{
			if (Time.time > gotHitTimer)
			{
				if (painBig && painLittle)
				{
					if (hitPoints < 40 || damage > 30)
					{
						AudioSource.PlayClipAtPoint(painBig, cameraTransform.position);
						gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
					}
					else
					{
						AudioSource.PlayClipAtPoint(painLittle, cameraTransform.position);
						gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
					}
				}
			}
		}
		else
		{
			if (Time.time > gotHitTimer)
			{
				if (painDrown)
				{
					AudioSource.PlayClipAtPoint(painDrown, cameraTransform.position);
					gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
				}
			}
		}

		//Flinching and shake this isn't perfect but should have to do
		//Crate random kick
		int weaponKick = Random.Range(100, -100);
		if (weaponKick < 50 && weaponKick > 0)
		{
			weaponKick = 50;
		}
		if (weaponKick < 0 && weaponKick > -50)
		{
			weaponKick = -50;
		}
		int weaponKicky = Random.Range(100, -100);
		if (weaponKicky < 50 && weaponKicky > 0)
		{
			weaponKicky = 50;
		}
		if (weaponKicky < 0 && weaponKicky > -50)
		{
			weaponKicky = -50;
		}
		Quaternion kickStart = Quaternion.Euler(cameraTransform.localRotation.eulerAngles - new Vector3(weaponKick, weaponKicky, 0));

		// Slerp fraction is damage / (kick × 10), a third of that while zoomed, clamped to 0.15;
		// with the default 0.016, 10 damage gives 62.5, so any positive hit lands at the 0.15 cap.
		float hitFlinchAmt;
		if (zoomed)
		{
			hitFlinchAmt = (damage / (painScreenKickAmt * 10)) / 3;
		}
		else
		{
			hitFlinchAmt = (damage / (painScreenKickAmt * 10));
		}

		hitFlinchAmt = Mathf.Clamp(hitFlinchAmt, 0, 0.15f);
		cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, kickStart, hitFlinchAmt);
	}

	/// <summary>
	/// The string form lets StopCoroutine end an earlier run, so a new call restarts the countdown
	/// instead of stacking.
	/// </summary>
	public void setInvencibilityTimer(int invencibilityTime) {
		StopCoroutine("resetInvencibility");
		StartCoroutine("resetInvencibility", invencibilityTime);
	}

	/// <summary>
	/// Shows the shield panel and counts down once a second, e.g. 3 shows 3, 2, 1, 0 before
	/// invincibility ends.
	/// </summary>
	IEnumerator resetInvencibility(int invencibilityTime) {
		invencibilityActive = true;
		managerUI.SetInvulnerabilityPanelStatus(invencibilityActive);
		managerUI.UpdateInvulnerabilityShieldText(invencibilityTime.ToString());
		for (int time = invencibilityTime; time > 0; ) {
			yield return new WaitForSeconds(1);
			time--;
			managerUI.UpdateInvulnerabilityShieldText(time.ToString());
		}
		invencibilityActive = false;
		managerUI.SetInvulnerabilityPanelStatus(invencibilityActive);
	}

	/// <summary>
	/// Reached by name through SendMessage from the OnGUI prompt, and directly on death by thirst.
	/// </summary>
	private void Die()
	{
		PowerUp.NoPowerUp();
		bulletTimeActive = false;

		if (!FPSWalkerComponent.drowning)
		{
			AudioSource.PlayClipAtPoint(die, cameraTransform.position);
		}
		else
		{
			AudioSource.PlayClipAtPoint(dieDrown, cameraTransform.position);
		}

		// Zeroes movement input so the body stops while the level fades and reloads.
		FPSWalkerComponent.inputX = 0f;
		FPSWalkerComponent.inputY = 0f;
		FPSWalkerComponent.cancelSprint = true;

		GameObject levelLoadFade = (GameObject)Instantiate(levelLoadFadeObj);
		LevelLoadFade fadeScript = levelLoadFade.GetComponent(typeof(LevelLoadFade)) as LevelLoadFade;
		fadeScript.FadeAndLoadLevel(Color.black, 2, false);
	}

	/// <summary>
	/// Finds mouse look again if the reference is gone, trying the main camera itself, and does
	/// nothing if none is found.
	/// </summary>
	public void ReenableCamera()
	{
		if (!MouseLookComponent)
		{
			MouseLookComponent = Camera.main.GetComponent(typeof(SmoothMouseLook)) as SmoothMouseLook;
		}
		if (!MouseLookComponent)
		{
			return;
		}
		MouseLookComponent.enabled = true;
	}

	/// <summary>
	/// Runs the same steps as Die: clears power-ups, stops bullet time, plays the death sound and
	/// fades into a level load.
	/// </summary>
	private void Respawn()
	{
		PowerUp.NoPowerUp();
		bulletTimeActive = false;

		if (!FPSWalkerComponent.drowning)
		{
			AudioSource.PlayClipAtPoint(die, cameraTransform.position);
		}
		else
		{
			AudioSource.PlayClipAtPoint(dieDrown, cameraTransform.position);
		}

		FPSWalkerComponent.inputX = 0f;
		FPSWalkerComponent.inputY = 0f;
		FPSWalkerComponent.cancelSprint = true;

		GameObject levelLoadFade = (GameObject)Instantiate(levelLoadFadeObj);
		LevelLoadFade fadeScript = levelLoadFade.GetComponent(typeof(LevelLoadFade)) as LevelLoadFade;
		fadeScript.FadeAndLoadLevel(Color.black, 2, false);
	}

	/// <summary>
	/// StopAllCoroutines ends every coroutine this component runs, the clock and any invincibility
	/// countdown included.
	/// </summary>
	public void StopClock()
	{
		StopCoroutine(StartClock());
		StopAllCoroutines();
	}

	/// <summary>
	/// WaitForSeconds follows time scale, so the clock halts while paused and slows in bullet time.
	/// </summary>
	IEnumerator StartClock()
	{
		if (!TimeManager.Instance || SceneManagement.IsTutorial)
		{
			m_CurrentSeconds = 0;
			m_CurrentMinutes = 0;
			countingDownSeconds = 0;
			countingDownMinutes = 0;
			yield break;
		}
		// Level index is the digit at position 5 of the scene name minus one, used to read the
		// target minutes and seconds; a non-digit there makes int.Parse throw.
		TimeManager.Instance.m_LevelIndex = int.Parse(SceneManagement.Name[5].ToString()) - 1;
		m_CurrentSeconds = 0;
		m_CurrentMinutes = 0;
		countingDownSeconds = TimeManager.Instance.m_SecondsToBeat[TimeManager.Instance.m_LevelIndex];
		countingDownMinutes = TimeManager.Instance.m_MinutesToBeat[TimeManager.Instance.m_LevelIndex];
		UIInformationManager.Instance.m_TimerText.color = Color.white;

		while (true)
		{
			yield return new WaitForSeconds(1f);
			m_CurrentSeconds++;
			// Elapsed time rolls 60 seconds over into the next minute.
			if (m_CurrentSeconds == 60)
			{
				m_CurrentSeconds = 0;
				m_CurrentMinutes++;
			}
			// Countdown borrows a minute when seconds pass zero, e.g. 1:00 becomes 0:59; at 0:00
			// it stops and the timer text turns red.
			if (countingDownMinutes > 0 || countingDownSeconds > 0)
			{
				countingDownSeconds--;
				if (countingDownSeconds == -1)
				{
					countingDownMinutes--;
					countingDownSeconds = 59;
				}
			}
			else
			{
				UIInformationManager.Instance.m_TimerText.color = Color.red;
			}
			// Pads single-digit seconds, e.g. 2 minutes 5 seconds shows 2:05.
			if (countingDownSeconds < 10)
			{
				UIInformationManager.Instance.m_TimerText.text = countingDownMinutes.ToString() + ":0" + countingDownSeconds.ToString();
			}
			else
			{
				UIInformationManager.Instance.m_TimerText.text = countingDownMinutes.ToString() + ":" + countingDownSeconds.ToString();
			}
		}
	}

	/// <summary>
	/// Sets the tap icon, its label and its sprite; if the UI reference is lost it retries Locator,
	/// logging the service list, then falls back to a scene search.
	/// </summary>
	private void UISetTapElement(bool activeTap, bool activeLabel, Sprite sprite)
	{
		if (!gamePlayUI)
		{
			Debug.Log("FPSPlayer.UISetTapElement.gameplay: null -> locating");
			gamePlayUI = Locator.Get<UIGamePlay>();
			Debug.LogFormat("FPSPlayer.UISetTapElement.gameplay: {0} -> setup attempted", gamePlayUI);
			Locator.PrintAllServices(gameObject);
		}

		if (!gamePlayUI)
		{
			Debug.LogError("FPSPlayer.UISetTapElement.gameplay: null -> Exiting");
			gamePlayUI = FindObjectOfType<UIGamePlay>();
		}

		gamePlayUI.tapIcon.gameObject.SetActive(activeTap);
		gamePlayUI.tapLabel.gameObject.SetActive(activeLabel);
		gamePlayUI.tapIcon.sprite = sprite;
	}

	/// <summary>
	/// Elapsed minutes and seconds from StartClock, unlike the countdown properties.
	/// </summary>
	public int GetMinutes()
	{
		return this.m_CurrentMinutes;
	}

	public int GetSeconds()
	{
		return this.m_CurrentSeconds;
	}
}
