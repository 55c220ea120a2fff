/*
 * Spawns a timed sequence of particle prefabs at matching transforms, and destroys each one a set
 * time after it spawns. particleList, particleSpawnTime, particleDestroyTime and customPositions
 * are parallel arrays indexed by currentObj. Only the next entry's time is checked, so spawn times
 * must rise: with times 0.5 and 1.2, the first prefab appears at 0.5 s and the second at 1.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _UIParticleSpawner : MonoBehaviour {

	[Header("Particle Prefabs")]
	public GameObject[] particleList;
	public GameObject[] particleInternalList;

	[Header("Particles spawn time and Destroy time")]
	[Tooltip("Assign the Spawn times in an ascendant order")]
	public float[] particleSpawnTime;
	public float[] particleDestroyTime;

	[Header("Spawn Positions")]
	[Tooltip("Assign the transforms and remember to use the same ammount of array values")]
	public Transform[] customPositions;
	public int currentObj;

	[Header("Current Spawn Time")]
	public float timer;

	// Use this for initialization
	void Start () {
		// Holds the spawned instances at the same indices as particleList.
		particleInternalList = new GameObject[particleList.Length];
		StartCoroutine(ParticleCoroutine());
	}

	/// <summary>
	/// Runs one frame per call and then starts a fresh copy of itself, adding one frame's deltaTime
	/// each time. It spawns at most one prefab per frame and stops restarting once every prefab has
	/// been spawned.
	/// </summary>
	IEnumerator ParticleCoroutine()
	{
		timer+=Time.deltaTime;

		if(currentObj<particleList.Length)
		{
			if(timer>=particleSpawnTime[currentObj])
			{
				particleInternalList[currentObj] = Instantiate(particleList[currentObj], customPositions[currentObj].position, customPositions[currentObj].rotation);
				// The destroy time counts from the spawn, not from the start of the sequence.
				Destroy(particleInternalList[currentObj], particleDestroyTime[currentObj]);
				currentObj++;
			}

			yield return 0;

			StartCoroutine(ParticleCoroutine());
		}
	}
}
