/*
 * The settings and running state of an enemy's gun, shared with EnemyWeapon, which does the
 * firing. A burst is burstShots shots plus up to randomShots - 1 more, at least fireRate seconds
 * apart, each dealing between currentDamage and twice that (damage scaled by the difficulty).
 * No burst runs until Fire starts one (finishShooting starts true). The shot goes from the
 * enemy's eyes to its target, spread by inaccuracy on each axis, as a line cast or, when an arrow
 * prefab is set, as a launched arrow. The muzzle flash shows for flashTime seconds after a shot.
 */
using System;
using UnityEngine;

public class BaseEnemyWeapon : MonoBehaviour
{
    [Serializable]
    public class WeaponAudio
    {
        public AudioSource source;
        public AudioClip fireSound;
        public bool enabled = true;

        // Plays fireSound over whatever the source is playing, or the source's own clip.
        public void PlayFire()
        {
            if (fireSound)
            {
                source.PlayOneShot(fireSound);
            }
            else
            {
                source.Play();
            }
        }
    }

    public Enemy enemy;

    public int damage = 5;
    public int maxBullets = 30;
    public int bullets;
    public bool reloading;

    public float fireRate = 0.15f;
    public int burstShots = 3;
    public int randomShots = 3;
    public FloatRange inaccuracy = new FloatRange(-0.5f, 0.5f);
    public GameObject arrow;

    public Behaviour muzzleFlash;
    public float flashTime = 0.05f;
    public Component particleEmitter;
    public WeaponAudio audio = new WeaponAudio();

    [HideInInspector] public float currentDamage;
    [HideInInspector] public float damageResult;
    [HideInInspector] public float fireTimer;
    [HideInInspector] public float fireCoolDown;
    [HideInInspector] public bool shooting;
    [HideInInspector] public bool finishShooting = true;
    [HideInInspector] public int shotsFired;
    [HideInInspector] public int randShotsAmt;
    [HideInInspector] public bool randBurstState;
    [HideInInspector] public bool mFlashState;

    // Components of what the shots hit, looked up on each hit.
    protected CharacterDamage characterDamage;
    protected AppleFall appleFall;
    protected BreakableObject breakableObject;
    protected ExplosiveObject explosiveObject;
    protected MineExplosion mineExplosion;
    protected FPSPlayer player;
    protected LeanColliderDamage leanColliderDamage;

    // Where the shots come from, passed on as the attacker's position.
    protected Vector3 position
    {
        get { return transform.position; }
    }

    void Awake()
    {
        if (!enemy)
        {
            enemy = GetComponentInParent<Enemy>();
        }
    }
}
