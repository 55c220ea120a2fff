/*
 * Manages the player's weapon inventory. Awake spawns Weapon instances as inactive children, and
 * Start selects the Unarmed one. Each frame, Update reads input to drop, cycle or pick a weapon by
 * slot. Every selection runs in a coroutine: PrepareWeaponSwitching works on the outgoing weapon,
 * then after the first two seconds of the level it waits 0.2 s, and UnsetActiveWeapon and
 * SetActiveWeapon swap the weapons. The order of the weapons list fixes the slot numbers. Weapons
 * are never removed from the list; dropping only clears unlocked, which later selection checks
 * respect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Serialization;

public class PlayerWeapons : MonoBehaviour
{
	InputControl InputComponent;
	FPSRigidBodyWalker FPSWalkerComponent;
	FPSPlayer FPSPlayerComponent;

	[HideInInspector] public Weapon activeWeapon;
	Ironsights IronsightsComponent;
	CameraKick CameraKickComponent;

	[HideInInspector] public int totalWeapons;
	[HideInInspector] public WeaponID currentWeaponID;
	/// <summary>
	/// Fallback that DropWeapon selects when the last counted weapon is dropped, but only if it is
	/// in the list, unlocked and the player has more than 1 hit point.
	/// </summary>
	WeaponID backupWeaponID = WeaponID.Machete;
	public AudioClip changesnd;
	[SerializeField, FormerlySerializedAs("prefabManager")]
	PlayerWeaponSettings settings;

	[HideInInspector] public GameObject playerObj;
	[HideInInspector] public GameObject cameraObj;
	[HideInInspector] public GameObject weaponObj;
	Transform mainCamTransform;
	[HideInInspector] public Color waterMuzzleFlashColor;

	[HideInInspector] public float switchTime;
	[HideInInspector] public float sprintSwitchTime;
	[HideInInspector] public bool switching, sprintSwitching;
	bool proneMove, deadDropped, audioPaused;

	AudioSource[] aSources;

	public int Count { get { return weapons.Count; } }
	/// <summary>
	/// Gives -1 when activeWeapon is not in the list, because IndexOf returns -1.
	/// </summary>
	public int CurrentWeaponIndex { get { return weapons.IndexOf(activeWeapon); } }
	/// <summary>
	/// Raised by one for every droppable weapon spawned in SpawnInitialWeapons, so it ends at 10
	/// plus that count.
	/// </summary>
	public int maxWeapons = 10;

	public PlayerWeaponSettings Settings { get { return settings; } }
	public WeaponID[] UnlockableIDs { get { return settings.Unlockables; } }
	public Weapon[] Persistent { get { return settings.Weapons; } }
	[SerializeField, ReadOnly] public List<Weapon> weapons = new List<Weapon>();
	public List<Weapon> Weapons { get { return weapons; } }
	public Weapon this[int i] { get { return weapons[i]; } }
	/// <summary>
	/// Linear search that returns the first weapon with a matching id, or null;
	/// SpawnWeapon(WeaponID) uses it to avoid spawning a duplicate.
	/// </summary>
	public Weapon this[WeaponID id] {
		get
		{
			for (int i = 0; i < weapons.Count; i++)
			{
				if (weapons[i].id == id)
				{
					return weapons[i];
				}
			}
			return null;
		}
	}

	//Awake()
	void Awake ()
	{
		Locator.Add(this);

		// The tutorial gets only the Unarmed weapon, with no persistent weapons and no ammo reset.
		if (SceneManagement.IsTutorial)
		{
			SpawnWeapon(WeaponID.Unarmed);
		}
		else
		{
			SpawnInitialWeapons();
			SetAmmoPrefs();
		}
	}

	//Use this for initialization
	void Start ()
	{
		mainCamTransform = Camera.main.transform;
		InputComponent = playerObj.GetComponent<InputControl>();
		FPSWalkerComponent = playerObj.GetComponent<FPSRigidBodyWalker>();
		FPSPlayerComponent = playerObj.GetComponent<FPSPlayer>();
		IronsightsComponent = playerObj.GetComponent<Ironsights>();
		CameraKickComponent = mainCamTransform.GetComponent<CameraKick>();

		// Assigned before SelectWeapon because the coroutine's PrepareWeaponSwitching reads
		// activeWeapon immediately.
		activeWeapon = this[WeaponID.Unarmed];
		SelectWeapon(WeaponID.Unarmed);

		AddWeaponNamesToTimeManager();
		UpdateTotalWeapons();

		// Only index 1 is used below (pause, resume and stop), so this object needs at least two
		// AudioSources.
		aSources = transform.GetComponents<AudioSource>();
	}

	//Update is called once per frame
	void Update ()
	{
		// Input is ignored for the first two seconds after load; the same threshold also skips the
		// switch sound, lowering and delay.
		if (Time.timeSinceLevelLoad > 2.0f)
		{
			if (FPSWalkerComponent.grounded || !FPSWalkerComponent.sprintActive)
			{
				if (!switching)
				{
					if (!activeWeapon.shooting || FPSPlayerComponent.hitPoints < 1.0f)
					{
						// Input is only accepted when grounded or not sprinting, not mid-switch,
						// not firing (unless dead), not carrying an object, not in a sprint switch
						// and not holding zoom.
						if (!FPSWalkerComponent.holdingObject && !sprintSwitching && !InputComponent.zoomHold)
						{
							if(InputComponent.dropPress || InputComponent.xboxDpadDownPress)
							{
								//Drop the weapon
								if (currentWeaponID != WeaponID.Unarmed && !FPSWalkerComponent.sprintActive
									&& activeWeapon.droppable && !activeWeapon.dropWillDupe)
								{
									DropWeapon(currentWeaponID);
								}
							}

							//Check if player is dead then drop the gun
							if (FPSPlayerComponent.hitPoints < 1.0f && !deadDropped)
							{
								//Make it droppable
								activeWeapon.droppable = true;
								//Turn the muzzle flash off
								if (activeWeapon.muzzleFlash)
								{
									activeWeapon.muzzleFlash.GetComponent<Renderer>().enabled = false;
								}

								//Set it so it only works once
								deadDropped = true;
							}

							//Switch weapons
							if (InputComponent.xboxDpadLeftPress)
							{
								SwitchToPrevious();
							}
							else if (InputComponent.xboxDpadRightPress)
							{
								SwitchToNext();
							}

							//Holstered
							if (InputComponent.holsterPress)
							{
								if (CurrentWeaponIndex != 0) { SelectWeapon(0); };
							}
							//1
							else if (InputComponent.selectWeap1Press && weapons.Count - 1 > 0)
							{
								if (CurrentWeaponIndex != 1) { SelectWeapon(1); };
							}
							//2
							else if (InputComponent.selectWeap2Press && weapons.Count - 1 > 1)
							{
								if (CurrentWeaponIndex != 2) { SelectWeapon(2); };
							}
							//3
							else if (InputComponent.selectWeap3Press && weapons.Count - 1 > 2)
							{
								if (CurrentWeaponIndex != 3) { SelectWeapon(3); };
							}
							//4
							else if (InputComponent.selectWeap4Press && weapons.Count - 1 > 3)
							{
								if (CurrentWeaponIndex != 4) { SelectWeapon(4); };
							}
							//5
							else if (InputComponent.selectWeap5Press && weapons.Count - 1 > 4)
							{
								if (CurrentWeaponIndex != 5) { SelectWeapon(5); };
							}
							//6
							else if (InputComponent.selectWeap6Press && weapons.Count - 1 > 5)
							{
								if (CurrentWeaponIndex != 6) { SelectWeapon(6); };
							}
							//7
							else if (InputComponent.selectWeap7Press && weapons.Count - 1 > 6)
							{
								if (CurrentWeaponIndex != 7) { SelectWeapon(7); };
							}
							//8
							else if (InputComponent.selectWeap8Press && weapons.Count - 1 > 7)
							{
								if (CurrentWeaponIndex != 8) { SelectWeapon(8); };
							}
							//9
							else if (InputComponent.selectWeap9Press && weapons.Count - 1 > 8)
							{
								if (CurrentWeaponIndex != 9) { SelectWeapon(9); };
							}
						}
					}
				}
			}
		}

		// switching stays true for 0.87 s after switchTime, which PrepareWeaponSwitching stamps,
		// and this blocks the input block above.
		if (switchTime + 0.87f > Time.time)
		{
			switching = true;
		}
		else
		{
			switching = false;
		}

		if (sprintSwitchTime + 0.44f > Time.time)
		{
			sprintSwitching = true;
		}
		else
		{
			sprintSwitching = false;
		}

		// A timeScale of zero counts as paused: the weapon loop sound is paused once and resumed
		// with Play when time runs again.
		if(Time.timeScale > 0.0f)
		{
			if (audioPaused)
			{
				aSources[1].Play();
				audioPaused = false;
			}
		}
		else
		{
			if(!audioPaused && aSources[1].isPlaying)
			{
				aSources[1].Pause();
				audioPaused = true;
			}
		}
	}

	void LateUpdate ()
	{
		// Runs in LateUpdate so the holder follows the camera after it has moved this frame.
		transform.position = mainCamTransform.position;
	}

	public void SwitchToNext()
	{
		// With a single weapon there is nothing to cycle to.
		if (Count == 1)
		{
			return;
		}

		int index = weapons.IndexOf(activeWeapon);
		// Steps at most Count times and stops at the first unlocked weapon. If none is unlocked,
		// the last index reached is passed on, and IE_SelectWeapon(int) rejects it.
		for (int i = 0; i < Count; i++)
		{
			index = IndexUtility.Add(index, weapons);
			if (this[index].unlocked)
			{
				break;
			}
		}
		SelectWeapon(index);
	}

	public void SwitchToPrevious()
	{
		if (Count == 1)
		{
			return;
		}

		int index = weapons.IndexOf(activeWeapon);
		for (int i = 0; i < Count; i++)
		{
			index = IndexUtility.Remove(index, weapons);
			if (this[index].unlocked)
			{
				break;
			}
		}
		SelectWeapon(index);
	}

	public void DropWeapon(WeaponID id)
	{
		// Marks the weapon locked instead of removing it, so list indices and slot numbers stay
		// stable.
		this[id].unlocked = false;
		aSources[1].Stop();

		float force;

		//Calculate throwing force
		if (!deadDropped)
		{
			if (FPSWalkerComponent.inputY > 0)
			{
				force = 8f;
			}
			else if (FPSWalkerComponent.inputY < 0)
			{
				force = 2f;
			}
			else
			{
				force = 4f;
			}
		}
		else
		{
			if (FPSWalkerComponent.inputY > 0)
			{
				force = 4f;
			}
			else
			{
				force = 2f;
			}
		}
		
		//Calculate total weapons
		UpdateTotalWeapons();

		//Drop the weapon
		if (this[id]. weaponDropObj)
		{
			// The pickup spawns 0.25 units ahead of and 0.25 below the camera. It gets the forward
			// impulse and then a random ±7 spin about its local up and right axes.
			GameObject droppedObject = Instantiate(this[id].weaponDropObj, mainCamTransform.position + playerObj.transform.forward * 0.25f + Vector3.up * -0.25f, mainCamTransform.rotation);
			droppedObject.GetComponent<Rigidbody>().AddForce(playerObj.transform.forward * force, ForceMode.Impulse);
			if (Random.value > 0.5f) { force = 7f; } else { force = -7f; };
			droppedObject.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.up * force, ForceMode.Impulse);
			if (Random.value > 0.5f) { force = 7f; } else { force = -7f; };
			droppedObject.GetComponent<Rigidbody>().AddRelativeTorque(Vector3.right * force, ForceMode.Impulse);
		}

        //Enable unarmed mode if player drops his last gun and isn't dead
        if (!deadDropped)
		{
			// currentWeaponID still names the dropped weapon at this point. When no counted weapon
			// remains, the backup is preferred, otherwise index 0.
			if (totalWeapons == 0 && currentWeaponID != WeaponID.Unarmed && currentWeaponID != backupWeaponID)
			{
				// If it exists, is unlocked and we are not dead
				if (this[backupWeaponID] && this[backupWeaponID].unlocked && FPSPlayerComponent.hitPoints > 1.0f)
				{
					SelectWeapon(backupWeaponID);
				}
				else
				{
					SelectWeapon(0);
				}
			}
			// The dropped weapon was held: take up the next one still carried
			else if (id == currentWeaponID)
			{
				// The dropped weapon is now locked, so SwitchToNext passes over it.
				SwitchToNext();
			}
		}
		else
		{
			// A dead player always falls back to index 0.
			SelectWeapon(0);
		}
	}

	public void UpdateTotalWeapons()
	{
		totalWeapons = 0;
		// Starts at 1, so index 0 is never counted. For example, [Unarmed, pistol unlocked and
		// counted, machete unlocked but not counted] gives 1.
		for (int i = 1; i < weapons.Count; i++)
		{
			if (weapons[i].unlocked && weapons[i].addsToTotalWeaps)
			{
				totalWeapons++;
			}
		}
	}

	public void StartWeaponSelect(int index)
	{
		SelectWeapon(index);
	}

	public void SelectWeapon(int index)
	{	
		StartCoroutine(IE_SelectWeapon(index));
	}

	public void SelectWeapon(WeaponID id)
	{	
		StartCoroutine(IE_SelectWeapon(id));
	}

	IEnumerator IE_SelectWeapon(int index)
	{
		var newWeapon = weapons[index];
		// Unlike the WeaponID overload, this one refuses locked weapons.
		if (!newWeapon || !newWeapon.unlocked || FPSWalkerComponent.hideWeapon)
		{
			yield break;
		}

		PrepareWeaponSwitching();

		// Non-melee weapons (meleeSwingDelay of 0) lower by 0.4 and melee weapons by 1.2, then the
		// swap waits 0.2 s; during the first two seconds the swap is immediate.
		if(Time.timeSinceLevelLoad > 2.0f)
		{
			if(activeWeapon.meleeSwingDelay == 0.0f)
			{
				IronsightsComponent.switchMove = -0.4f;
			}
			else
			{
				IronsightsComponent.switchMove = -1.2f;
			}

			yield return new WaitForSeconds(0.2f);
		}

		UnsetActiveWeapon();
		SetActiveWeapon(newWeapon);
	}

	IEnumerator IE_SelectWeapon(WeaponID id)
	{
		var newWeapon = this[id];
		// Does not check unlocked, so Start can select Unarmed before any unlock state is
		// considered.
		if (!newWeapon || FPSWalkerComponent.hideWeapon)
		{
			yield break;
		}

		PrepareWeaponSwitching();

		if(Time.timeSinceLevelLoad > 2.0f)
		{
			if(activeWeapon.meleeSwingDelay == 0.0f)
			{
				IronsightsComponent.switchMove = -0.4f;
			}
			else
			{
				IronsightsComponent.switchMove = -1.2f;
			}

			yield return new WaitForSeconds(0.2f);
		}

		UnsetActiveWeapon();
		SetActiveWeapon(newWeapon);
	}

	void PrepareWeaponSwitching()
	{
		Animation anim = activeWeapon.weaponMesh.GetComponent<Animation>();
		FPSPlayerComponent.zoomed = false;

		//Change magazine if your reloading your current weapon
		if(activeWeapon.bulletsToReload != activeWeapon.bulletsPerClip)
		{
			if (anim["Neutral"])
			{
				if (IronsightsComponent.reloading)
				{
					anim["Neutral"].speed = 1.5f;
					anim.Play("Neutral");
					activeWeapon.bulletsReloaded = 0;
				}
			}
		}

		//Stop reload loop for current weapon
		IronsightsComponent.reloading = false;
		// StopCoroutine by name only stops a coroutine that was started with the same string name.
		activeWeapon.StopCoroutine("Reload");

		//Timers for sprinting and switching
		switchTime = Time.time - Time.deltaTime;

		if (Time.timeSinceLevelLoad > 2.0f)
		{
			//Play sound
			AudioSource.PlayClipAtPoint(changesnd, mainCamTransform.position);

			//Play animation
			Camera.main.GetComponent<Animation>().Rewind("CameraSwitch");
			Camera.main.GetComponent<Animation>().CrossFade("CameraSwitch", 0.35f);
		}

		//Set idle/sprint stuff
		anim = activeWeapon.GetComponent<Animation>();

        // When the walker cannot run and is not prone, the sprint clip replays from its start at
        // 1.5 speed; otherwise it is snapped to its end.
        if (!activeWeapon.PistolSprintAnim)
		{
            if (!FPSWalkerComponent.canRun && !FPSWalkerComponent.proneMove)
			{
                anim["RifleSprinting"].normalizedTime = 0.0f;
                anim["RifleSprinting"].speed = 1.5f;
				anim.CrossFade("RifleSprinting", 0.00025f);
			}
			else
            {
                anim["RifleSprinting"].normalizedTime = 1.0f;
            }
		}
		else
		{
			if (!FPSWalkerComponent.canRun && !FPSWalkerComponent.proneMove)
			{
                anim["PistolSprinting"].normalizedTime = 0.0f;
                anim["PistolSprinting"].speed = 1.5f;
                anim.CrossFade("PistolSprinting", 0.00025f);
			}
			else
			{
                anim["PistolSprinting"].normalizedTime = 1.0f;
            }
		}
	}

	void UnsetActiveWeapon()
	{
		// The outgoing weapon is reset to the holder position with its sprint clip at the end and
		// sprintState true, so it is in a known pose when selected again.
		activeWeapon.transform.position = transform.position;
		if (!activeWeapon.PistolSprintAnim)
		    activeWeapon.GetComponent<Animation>()["RifleSprinting"].normalizedTime = 1.0f;
		else
			activeWeapon.GetComponent<Animation>()["PistolSprinting"].normalizedTime = 1.0f;
		activeWeapon.sprintState = true;
		activeWeapon.gameObject.SetActive(false);
	}

	void SetActiveWeapon(Weapon newWeapon)
	{
		newWeapon.gameObject.SetActive(true);
		currentWeaponID = newWeapon.id;
		// Moves the new weapon 0.3 units down from its current local position.
		newWeapon.transform.localPosition = newWeapon.transform.localPosition + new Vector3(0.0f, -0.3f, 0.0f);

		//First weapon doesn't need to go down
		if(Time.timeSinceLevelLoad > 2.0f)
			IronsightsComponent.switchMove = 0.0f;

		//Animate
		Animation anim = newWeapon.GetComponent<Animation>();

        // When not able to run and not prone, the sprint clip plays backwards from its end at
        // -1.5; otherwise forward from its end at 1.5.
        if (!newWeapon.PistolSprintAnim)
		{
            if (!FPSWalkerComponent.canRun && !FPSWalkerComponent.proneMove)
			{
                anim["RifleSprinting"].normalizedTime = 1.0f;
                anim["RifleSprinting"].speed = -1.5f;
                anim.CrossFade("RifleSprinting", 0.00025f);
            }
			else
			{
                anim["RifleSprinting"].normalizedTime = 1.0f;
                anim["RifleSprinting"].speed = 1.5f;
                anim.CrossFade("RifleSprinting", 0.00025f);
            }
		}
		else
		{
			if (!FPSWalkerComponent.canRun && !FPSWalkerComponent.proneMove)
			{
                anim["PistolSprinting"].normalizedTime = 1.0f;
                anim["PistolSprinting"].speed = -1.5f;
                anim.CrossFade("PistolSprinting", 0.00025f);
			}
			else
			{
                anim["PistolSprinting"].normalizedTime = 1.0f;
                anim["PistolSprinting"].speed = 1.5f;
                anim.CrossFade("PistolSprinting", 0.00025f);
			}
		}

		//Calculate weapons
		IronsightsComponent.gun = newWeapon.transform;
		IronsightsComponent.gunObj = newWeapon.gameObject;
		IronsightsComponent.weapon = newWeapon;

		FPSPlayerComponent.WeaponBehaviorComponent = newWeapon;

		CameraKickComponent.gun = newWeapon.gameObject;

		activeWeapon = newWeapon;
	}

	void AddWeaponNamesToTimeManager()
	{
		if (TimeManager.Instance)
		{
			// Each unlockable id is registered under its array index, only when a TimeManager
			// instance exists.
			for (int i = 0; i < UnlockableIDs.Length; ++i)
			{
				TimeManager.Instance.SetWeaponWonID(i, UnlockableIDs[i]);
			}
		}
	}

	public bool WeaponExists(WeaponID id)
	{
		for (int i = 0; i < weapons.Count; i++)
		{
			if (weapons[i].id == id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Does not check for an existing weapon with the same id, unlike the WeaponID overload. The
	/// new weapon is appended, so its slot is Count - 1, and addsToTotalWeaps keeps the prefab's
	/// value.
	/// </summary>
	public Weapon SpawnWeapon(Weapon value)
	{
		if (!value)
		{
			return null;
 		}

        GameObject weaponGameObject = Instantiate(value.gameObject);
        if (!weaponGameObject)
		{
			return null;
		}

		weaponGameObject.SetActive(false);
		// Parented with world position kept and left inactive until it is selected.
		weaponGameObject.transform.SetParent(transform, true);

		var weapon = weaponGameObject.GetComponent<Weapon>();
		weapon.unlocked = true;

		weapons.Add(weapon);
        // Strips the suffix that Instantiate adds to the name.
        weaponGameObject.name = weaponGameObject.name.Replace("(Clone)", string.Empty);

        return weapon;
	}

	public Weapon SpawnWeapon(WeaponID id)
	{
        // Returns the weapon already held for this id instead of creating a second one.
        Weapon existingWeapon = this[id];
        if (existingWeapon)
            return existingWeapon;

		var source = settings[id];
		if (!source)
		{
			return null;
		}

        GameObject weaponGameObject = Instantiate(source.gameObject);
        if (!weaponGameObject)
		{
			return null;
		}

		weaponGameObject.SetActive(false);
        weaponGameObject.transform.SetParent(transform, true);

		var weapon = weaponGameObject.GetComponent<Weapon>();
		weapon.unlocked = true;

        weaponGameObject.name = weaponGameObject.name.Replace("(Clone)", string.Empty);
        weapons.Add(weapon);
		return weapon;
	}

	void SpawnInitialWeapons()
	{
		GameObject weaponGameObject = null;
		Weapon weapon = null;

		// Spawns each persistent prefab that is a starting weapon or unlocked in Data, in
		// Persistent order, so the settings array fixes the slot numbers.
		for (int i = 0; i < Persistent.Length; ++i)
		{
			WeaponID id = Persistent[i].id;

			if(!Persistent[i].startedWeapon && !Data.WeaponUnlocked(id))
			{
				continue;
			}

			weaponGameObject = Instantiate(Persistent[i].gameObject);
			if (!weaponGameObject)
			{
				continue;
			}

			weaponGameObject.SetActive(false);
			weaponGameObject.transform.SetParent(transform, true);

			weapon = weaponGameObject.GetComponent<Weapon>();
			weapon.unlocked = true;

			// Only droppable weapons count toward totalWeapons.
			if (weapon.droppable)
			{
				weapon.addsToTotalWeaps = true;
				maxWeapons++;
			}
			else
			{
				weapon.addsToTotalWeaps = false;
			}

			weaponGameObject.name = weaponGameObject.name.Replace("(Clone)", string.Empty);
			weapons.Add(weapon);
		}
	}

	public bool IsUnlockable(WeaponID id)
	{
		// Gives the same result as IsUnlocked: Data.WeaponUnlocked for ids listed as unlockable,
		// false otherwise. It only keeps scanning after a false match.
		for (int i = 0; i < UnlockableIDs.Length; ++i)
		{
			if (id == UnlockableIDs[i])
			{
				// check if the weapon was actually unlocked in the store
				if (Data.WeaponUnlocked(id))
				{
					return true;
				}
			}
		}
		return false;
	}

	public bool IsUnlocked(WeaponID id)
	{
		for (int i = 0; i < UnlockableIDs.Length; ++i)
		{
			if (id == UnlockableIDs[i])
			{
				// check if the weapon was actually unlocked in the store
				return Data.WeaponUnlocked(id);
			}
		}
		return false;
	}

	void SetAmmoPrefs()
	{
		// Every non-tutorial Awake writes 0 under each listed weapon's name key in PlayerPrefs.
		PlayerPrefs.SetInt(WeaponID.AK47.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.WandArcane.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.Bow.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.WandEarth.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.WandFire.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.WandIce.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.WandLife.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.WandLight.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.WandLightning.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.M4.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.M1911.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.MP5.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.WandShadow.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.Shotgun.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.Sniper.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.WandWater.ToString(), 0);
		PlayerPrefs.SetInt(WeaponID.WandWind.ToString(), 0);
	}
}
