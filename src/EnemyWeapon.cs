/*
 * Fires an enemy's shots in bursts. Update calls Fire until the burst count is reached, which is
 * the base shots plus a random extra rolled once per burst, and then resets the counters. Fire
 * checks ammo, reloading and fire rate. Each shot rolls damage, aims at the target with random
 * spread, and either casts a line or spawns an arrow. A shot that lands plays audio, counts toward
 * the burst and sets off a muzzle flash, which LateUpdate hides once flashTime has passed.
 */
using UnityEngine;

public class EnemyWeapon : BaseEnemyWeapon
{
	void Start ()
	{		
		bullets = maxBullets;
		// Placing the last shot two intervals in the past makes fireTimer start above fireRate, so
		// the first Fire call shoots at once.
		fireCoolDown = -fireRate * 2;
		
		if (DynamicDifficultyManager.Instance)
			currentDamage = damage * DynamicDifficultyManager.Instance.GetDifficulty();
		else
			currentDamage = damage;
	}

	void Update()
	{
		fireTimer = Time.time - fireCoolDown;
		
		if (fireTimer >= fireRate)
			shooting = false;

		// Once finishShooting is set, Update stops calling Fire. A new burst starts only when Fire
		// is called from elsewhere and clears the flag.
		if(!finishShooting && shotsFired <(burstShots + randShotsAmt))
		{
			Fire ();

			if (!randBurstState)
			{
				randShotsAmt = Random.Range(0, randomShots);
				randBurstState = true;
			}
		}
		else
		{
			finishShooting = true;
			shotsFired = 0;
			randBurstState = false;
			
		}

	}

	void LateUpdate()
	{
		if (!muzzleFlash)
			return;
		
		if (fireTimer > flashTime)
		{
			muzzleFlash.enabled = false;
			return;
		}
		
		if (mFlashState)
		{
			muzzleFlash.enabled = true;
			mFlashState = false;
		}
	}

	public void Fire()
	{
		if (bullets == 0)
			return;
		
		if (reloading)
		{
			shooting = false;
			return;
		}
		
		// While shooting, each call only clears the flag once fireRate has passed, so shots are at
		// least fireRate apart.
		if (shooting)
			shooting = fireTimer < fireRate;
		else
		{
			FireOneShot();
			fireCoolDown = Time.time;
			shooting = true;
			finishShooting = false;
		}
	}

	void FireOneShot()
	{
		// Damage is rolled between currentDamage and double it, so 15 gives a value from 15 to 30.
		damageResult = Random.Range(currentDamage, currentDamage + currentDamage);
		
		Vector3 to = enemy.target.position;
		to += new Vector3(inaccuracy.Get(), inaccuracy.Get(), inaccuracy.Get());
		
		if (arrow)
		{
			if(FireArrow(to))
			{
				PlayAudio();
				RemoveAmmo();
			}
		}
		else
		{
			if(RaycastShot(to))
			{
				PlayAudio();
				RemoveAmmo();
			}
		}
	}

	void RemoveAmmo()
	{
		shotsFired++;
		mFlashState = true;
		enabled = true;
	}

	bool RaycastShot(Vector3 to)
	{
		RaycastHit hit;
		Vector3 raycastFrom = enemy.eyePointPosition;
		
		Debug.DrawLine(raycastFrom, to, Color.blue);
		
		// A miss returns false, so no audio plays and the shot does not count toward the burst.
		if (!Physics.Linecast(raycastFrom, to, out hit) ) {return false;}
		
		if (hit.rigidbody)
		{
			Vector3 force = to - raycastFrom;
			// The force is divided by fixedDeltaTime times 100; with 0.02 that halves it.
			hit.rigidbody.AddForceAtPosition(force/(Time.fixedDeltaTime * 100), hit.point);
		}
		
		EmmitParticles(hit.point, hit.normal, hit.collider.gameObject.layer);
		
		switch (hit.collider.gameObject.layer)
		{
			case 13:
				HandleEnemyDamage(hit.collider);
				break;
			case 9:
				HandleAppleDamage(hit.collider);
				break;
			case 19:
				HandleBreakableObject(hit.collider);
				break;
			case 11:
			case 20:
				// Layers 11 and 20 both count as the player.
				HandlePlayerDamage(hit.collider);
				break;
		}
		
		return true;
	}

	bool FireArrow(Vector3 to)
	{
		GameObject go = Instantiate(arrow);
		
		if (!go)
			return false;
		
		ArrowProjectile projectile = go.GetComponent<ArrowProjectile>();
		
		if (!projectile)
			return false;
		
		// Arrow damage is truncated to an int.
		projectile.Fire(this, (int)damageResult, to);
		return true;
	}

	void HandleEnemyDamage(Collider hitCollider)
	{
		characterDamage = hitCollider.GetComponent<CharacterDamage>();
		
		if (characterDamage)
			characterDamage.ApplyDamage(damageResult, Vector3.zero, position);
	}

	void HandleAppleDamage(Collider hitCollider)
	{
		appleFall = hitCollider.GetComponent<AppleFall>();
		
		if (appleFall)
			appleFall.ApplyDamage(damageResult);
	}

	void HandleBreakableObject(Collider hitCollider)
	{		
		breakableObject = hitCollider.GetComponent<BreakableObject>();
		
		if (breakableObject)
			breakableObject.ApplyDamage(damageResult);
		
		explosiveObject = hitCollider.GetComponent<ExplosiveObject>();
		
		if (explosiveObject)
			explosiveObject.Damage(damageResult);
		
		mineExplosion = hitCollider.GetComponent<MineExplosion>();
		
		if (mineExplosion)
			mineExplosion.ApplyDamage(damageResult);
	}

	void HandlePlayerDamage(Collider hitCollider)
	{		
		player = hitCollider.GetComponent<FPSPlayer>();
		
		if (player)
			player.ApplyDamage((int)damageResult);
		
		leanColliderDamage = hitCollider.GetComponent<LeanColliderDamage>();
		
		if (leanColliderDamage)
			leanColliderDamage.ApplyDamage(damageResult);
	}

	void PlayAudio()
	{
		if (!audio.source || !audio.enabled)
			return;

		audio.PlayFire();
	}

	void EmmitParticles(Vector3 at, Vector3 normal, int layer)
	{
		// No particles are placed on hits on the player layers (11, 20) or the enemy layer (13).
		if (!particleEmitter || layer == 11 || layer == 20 || layer == 13)
			return;
		
		particleEmitter.transform.position = at;
		particleEmitter.transform.rotation = Quaternion.FromToRotation(Vector3.up, normal);
	}
}
