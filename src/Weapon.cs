/*
 * One of the player's weapons, a child of PlayerWeapons; only the selected one is active. While
 * active it fires and reloads from the player's InputControl. A gun shoots from the main camera
 * along its view: a hit scan over values.range, or a projectile when one is set (bows). A melee
 * weapon (meleeSwingDelay above zero) hits what is in range that many seconds after the swing.
 * The clip holds bulletsLeft of bulletsPerClip rounds and the reserve holds ammo; a reload moves
 * rounds from the reserve into the clip, all at once, or bulletsToReload at a time when that is
 * less than a clip (shells), followed by a closing animation of reloadLastTime seconds.
 * PlayerWeapons stops the Reload coroutine by name when the weapon is put away.
 */
using System;
using System.Collections;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    [Serializable]
    public struct Values
    {
        public float damage;
        // Seconds between two shots.
        public float fireRate;
        public float range;
        public float fov;

        public static Values operator +(Values a, Values b)
        {
            a.damage += b.damage;
            a.fireRate += b.fireRate;
            a.range += b.range;
            a.fov += b.fov;
            return a;
        }
    }

    public WeaponID id;
    public Values values;
    public Sprite mySprite;

    // The model; its Animation holds the "Fire", "Reload", "MeleeSwing" and "Neutral" clips.
    public GameObject weaponMesh;
    // Pickup thrown into the world when the weapon is dropped.
    public GameObject weaponDropObj;
    public Renderer muzzleFlash;

    // Carried by the player.
    public bool unlocked;
    public bool addsToTotalWeaps = true;
    public bool droppable;
    public bool dropWillDupe;
    // Carried from the start of every level, bought or not.
    public bool startedWeapon;
    public bool canZoom;
    public bool unarmed;
    // Uses the "PistolSprinting" clip instead of "RifleSprinting".
    public bool PistolSprintAnim;

    public int bulletsPerClip = 30;
    public int bulletsToReload = 30;
    // Rounds in the clip; a weapon starts with a full one.
    public int bulletsLeft = 30;
    public int ammo = 90;
    public float meleeSwingDelay;
    public float reloadLastTime = 0.5f;

    [SerializeField]
    private float reloadTime = 1.5f;
    // Launched instead of a hit scan when set; an ArrowController on it gets the damage.
    [SerializeField]
    private GameObject projectile;
    [SerializeField]
    private float projectileSpeed = 40f;
    [SerializeField]
    private float flashTime = 0.05f;
    [SerializeField]
    private LayerMask hitMask = ~((1 << 11) | (1 << 20));
    [SerializeField]
    private AudioClip fireSnd;
    [SerializeField]
    private AudioClip reloadSnd;

    [HideInInspector] public int bulletsReloaded;
    [HideInInspector] public float reloadLastStartTime;
    [HideInInspector] public bool shooting;
    [HideInInspector] public bool lastReload;
    // True while the weapon is held in its sprint pose.
    [HideInInspector] public bool sprintState;

    PlayerWeapons weaponManager;
    InputControl InputComponent;
    Ironsights IronsightsComponent;
    FPSRigidBodyWalker FPSWalkerComponent;
    FPSPlayer FPSPlayerComponent;
    Transform mainCamTransform;

    float nextFireTime;
    float lastShotTime;

    void Start()
    {
        FindPlayer();
    }

    void FindPlayer()
    {
        weaponManager = GetComponentInParent<PlayerWeapons>();
        if (!weaponManager || !weaponManager.playerObj || !Camera.main)
        {
            return;
        }

        GameObject playerObj = weaponManager.playerObj;
        InputComponent = playerObj.GetComponent<InputControl>();
        IronsightsComponent = playerObj.GetComponent<Ironsights>();
        FPSWalkerComponent = playerObj.GetComponent<FPSRigidBodyWalker>();
        FPSPlayerComponent = playerObj.GetComponent<FPSPlayer>();
        mainCamTransform = Camera.main.transform;
    }

    void Update()
    {
        if (!InputComponent)
        {
            FindPlayer();
            if (!InputComponent)
            {
                return;
            }
        }

        UpdateAmmoText();

        if (muzzleFlash && muzzleFlash.enabled && Time.time - lastShotTime > flashTime)
        {
            muzzleFlash.enabled = false;
        }

        bool lowered = FPSWalkerComponent.sprintActive || FPSWalkerComponent.proneMove;
        UpdateSprintPose(lowered);

        bool fire = InputComponent.fireHold;
        if (!fire)
        {
            shooting = false;
        }

        if (unarmed || lowered || Time.timeScale == 0f || FPSPlayerComponent.hitPoints < 1f
            || weaponManager.switching || IronsightsComponent.reloading)
        {
            return;
        }

        if (InputComponent.reloadPress)
        {
            StartReload();
            return;
        }

        if (!fire || Time.time < nextFireTime)
        {
            return;
        }

        if (meleeSwingDelay > 0f)
        {
            Swing();
        }
        else if (bulletsLeft > 0)
        {
            Shoot();
        }
        else
        {
            StartReload();
        }
    }

    void Shoot()
    {
        nextFireTime = Time.time + values.fireRate;
        lastShotTime = Time.time;
        shooting = true;
        bulletsLeft--;

        if (muzzleFlash)
        {
            muzzleFlash.enabled = true;
        }
        PlayMeshAnimation("Fire");
        PlaySound(fireSnd);

        if (projectile)
        {
            Launch();
        }
        else
        {
            HitScan();
        }
    }

    void Swing()
    {
        nextFireTime = Time.time + Mathf.Max(values.fireRate, meleeSwingDelay);
        shooting = true;

        PlayMeshAnimation("MeleeSwing");
        PlaySound(fireSnd);
        StartCoroutine(MeleeHit());
    }

    IEnumerator MeleeHit()
    {
        yield return new WaitForSeconds(meleeSwingDelay);
        HitScan();
    }

    void HitScan()
    {
        RaycastHit hit;
        if (Physics.Raycast(mainCamTransform.position, mainCamTransform.forward, out hit, values.range, hitMask))
        {
            ApplyDamage(hit.collider, mainCamTransform.forward, hit.point);
        }
    }

    void Launch()
    {
        GameObject shot = Instantiate(projectile, mainCamTransform.position + mainCamTransform.forward * 0.5f, mainCamTransform.rotation);

        ArrowController arrow = shot.GetComponent<ArrowController>();
        if (arrow)
        {
            arrow.direction = mainCamTransform.forward;
            arrow.mainCamTransform = mainCamTransform;
            arrow.damage = values.damage;
        }

        Rigidbody body = shot.GetComponent<Rigidbody>();
        if (body)
        {
            body.velocity = mainCamTransform.forward * projectileSpeed;
        }
    }

    void ApplyDamage(Collider o, Vector3 direction, Vector3 point)
    {
        float damage = values.damage;

        Stats stats = o.GetComponentInParent<Stats>();
        if (stats)
        {
            stats.Damage(damage, direction, mainCamTransform.position);
            return;
        }

        CharacterDamage character = o.GetComponentInParent<CharacterDamage>();
        if (character)
        {
            character.ApplyDamage(damage, direction, point);
            return;
        }

        BreakableObject breakable = o.GetComponent<BreakableObject>();
        if (breakable)
        {
            breakable.ApplyDamage(damage);
            return;
        }

        ExplosiveObject explosive = o.GetComponent<ExplosiveObject>();
        if (explosive)
        {
            explosive.Damage(damage);
            return;
        }

        // Vehicles take whole points, which they scale by their own per-shot factor.
        TankDamaged tank = o.GetComponentInParent<TankDamaged>();
        if (tank)
        {
            tank.ApplyDamage((int)damage);
            return;
        }

        HelicopterDamage helicopter = o.GetComponentInParent<HelicopterDamage>();
        if (helicopter)
        {
            helicopter.ApplyDamage((int)damage);
            return;
        }

        FlyingObjectDamaged flyingObject = o.GetComponentInParent<FlyingObjectDamaged>();
        if (flyingObject)
        {
            flyingObject.ApplyDamage((int)damage);
        }
    }

    void StartReload()
    {
        if (bulletsLeft >= bulletsPerClip || ammo <= 0)
        {
            return;
        }
        StartCoroutine("Reload");
    }

    IEnumerator Reload()
    {
        IronsightsComponent.reloading = true;
        shooting = false;

        if (bulletsToReload >= bulletsPerClip)
        {
            PlayMeshAnimation("Reload");
            PlaySound(reloadSnd);
            yield return new WaitForSeconds(reloadTime);

            int rounds = Mathf.Min(bulletsPerClip - bulletsLeft, ammo);
            bulletsLeft += rounds;
            ammo -= rounds;
        }
        else
        {
            bulletsReloaded = 0;
            while (bulletsLeft < bulletsPerClip && ammo > 0)
            {
                PlayMeshAnimation("Reload");
                PlaySound(reloadSnd);
                yield return new WaitForSeconds(reloadTime);

                int rounds = Mathf.Min(Mathf.Min(bulletsToReload, bulletsPerClip - bulletsLeft), ammo);
                bulletsLeft += rounds;
                ammo -= rounds;
                bulletsReloaded += rounds;
            }

            lastReload = true;
            reloadLastStartTime = Time.time;
            PlayMeshAnimation("Neutral");
            yield return new WaitForSeconds(reloadLastTime);
            lastReload = false;
        }

        IronsightsComponent.reloading = false;
    }

    void OnDisable()
    {
        lastReload = false;
        shooting = false;
        if (muzzleFlash)
        {
            muzzleFlash.enabled = false;
        }
    }

    /// <summary>
    /// Lowers the weapon into its sprint pose while the player sprints or crawls, and raises it
    /// again afterwards.
    /// </summary>
    void UpdateSprintPose(bool lowered)
    {
        if (lowered == sprintState)
        {
            return;
        }
        sprintState = lowered;

        Animation anim = GetComponent<Animation>();
        string clip = PistolSprintAnim ? "PistolSprinting" : "RifleSprinting";
        if (!anim || !anim[clip])
        {
            return;
        }
        anim[clip].normalizedTime = lowered ? 0.0f : 1.0f;
        anim[clip].speed = lowered ? 1.5f : -1.5f;
        anim.CrossFade(clip, 0.00025f);
    }

    void PlayMeshAnimation(string clip)
    {
        if (!weaponMesh)
        {
            return;
        }
        Animation anim = weaponMesh.GetComponent<Animation>();
        if (anim && anim[clip])
        {
            anim.Rewind(clip);
            anim.Play(clip);
        }
    }

    void PlaySound(AudioClip clip)
    {
        if (clip)
        {
            AudioSource.PlayClipAtPoint(clip, transform.position);
        }
    }

    /// <summary>
    /// Shows the clip and the reserve of the selected weapon on the HUD, as 12/30.
    /// </summary>
    void UpdateAmmoText()
    {
        UIInformationManager info = UIInformationManager.Instance;
        if (!info || !info.m_AmmoText)
        {
            return;
        }
        info.m_AmmoText.text = unarmed || meleeSwingDelay > 0f ? string.Empty : bulletsLeft + "/" + ammo;
    }
}
