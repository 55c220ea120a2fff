/*
 * Moves a pooled helicopter bullet or bomb and applies its hits. On activation it is launched
 * forward, and a timer deactivates it if nothing is hit first. Hitting the player deals direct
 * damage. Hitting anything else checks area damage against the player and shows a pooled explosion
 * with a sound. Deactivating the object returns it to the BulletPooling pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelicopterBullet : MonoBehaviour
{
  [SerializeField] private int damage;
  [SerializeField] private float secondsForDestroy;
	[SerializeField] private float speed;
	[SerializeField] private GameObject explosionPrefab;

  //Area Damage
	[SerializeField] private float radiusForAreaDamage;
	[SerializeField] private float areaDamage;
  [SerializeField] private bool isBomb;

  bool startMoving;

  BulletPooling bulletPooling;
  GameObject playerObject;

  private HelicopterSoundManager helicopterSoundManager;
  private GameObject helicopterObject;

	private void OnDrawGizmos() {
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(transform.position, radiusForAreaDamage);
	}

  private void Awake() {
    // The helicopter and the player are found by fixed object names. Both must exist in the scene,
    // or the later GetComponent and position calls fail.
    helicopterObject = GameObject.Find("NPC-Helicopter");
    bulletPooling = helicopterObject.GetComponent<BulletPooling>();
  }
  
  private void Start()
  {
    playerObject = GameObject.Find("FPS Player");
    helicopterSoundManager = helicopterObject.GetComponent<HelicopterSoundManager>();
    StartCoroutine("DestroyBullet");
  }

  private void OnEnable()
  {
    StartCoroutine("DestroyBullet");
    startMoving = true;
    GetComponent<BoxCollider>().enabled = true;
    // Velocity uses transform.forward at the moment of activation, so the shooter must set the
    // rotation before calling SetActive(true). The collider is re-enabled here because an Enemy
    // trigger hit turns it off.
    GetComponent<Rigidbody>().velocity = transform.forward * speed;
  }
  
	private void CheckForAreaDamage()
	{
		float squareDistance = (playerObject.transform.position - transform.position).sqrMagnitude;
		// The check compares squared distances, which avoids a square root. With a radius of 5 the
		// limit is 25, so a player 4 units away (16) takes damage. areaDamage is truncated to int,
		// so 12.7 deals 12.
		if (squareDistance <= radiusForAreaDamage * radiusForAreaDamage)
		{ //Apply Area Damage
			FPSPlayer player = playerObject.GetComponent<FPSPlayer>();
      if (player)
      {
        player.ApplyDamage((int)areaDamage);
      }
		}
	}
  
  void OnCollisionEnter(Collision coll)
  {
    //if is bomb hangle local damage and area damage
    //if is not bomb handle only direct collision
    if (coll.gameObject.CompareTag("Player"))
    { //local damage
	    FPSPlayer player = coll.gameObject.GetComponent<FPSPlayer>();
	    if (player)
	    {
		    player.ApplyDamage(damage);
	    }
    }
    else
    {
	    // A direct player hit deals only direct damage, with no explosion. Any other collision
	    // causes area damage and an explosion. In both cases the object is deactivated.
	    CheckForAreaDamage();
	    HitExplosion();
    }
    gameObject.SetActive(false);
  }

  void OnTriggerEnter(Collider other)
  {
    if (other.gameObject.tag == "Enemy")
    {
      Stats TempStats = other.gameObject.GetComponent<Stats>();
      CharacterDamage TempDamage = other.gameObject.GetComponent<CharacterDamage>();

      // Each enemy is damaged by its own full MaxHealth or hitPoints amount. The bullet stays
      // active with its collider off until its timer ends.
      if (TempStats) { TempStats.Damage(TempStats.MaxHealth, Vector3.zero, Vector3.zero); }
      if (TempDamage) { TempDamage.ApplyDamage(TempDamage.hitPoints, Vector3.zero, Vector3.zero); }
      HitExplosion();
      GetComponent<BoxCollider>().enabled = false;
    }
  }

  private void HitExplosion() {
    if (isBomb)
      helicopterSoundManager.PlayHelicopterExplosionSound();
    else
      helicopterSoundManager.PlaybulletExplosionSound();

    // If every pooled explosion is busy, the sound still plays but no effect is shown. The
    // explosion is activated before it is moved, so its timer starts at once.
    GameObject explosion = bulletPooling.GetExplosion();
    if(explosion != null) {
      explosion.SetActive(true);
      explosion.transform.position = transform.position;
      explosion.transform.rotation = transform.rotation;
    }
  }

  IEnumerator DestroyBullet()
  {
    yield return new WaitForSeconds(secondsForDestroy);
    gameObject.SetActive(false);
  }
}
