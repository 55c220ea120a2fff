/*
 * Owns the pool of cube pickups and spawns a burst of them when an enemy is destroyed. Awake
 * registers the manager with Locator, gathers the pool from poolTransform's children and gives
 * each cube its manager reference. SpawnBlocks reuses inactive cubes first and instantiates more
 * only when fewer than CubesPerEnemy are free, so here the pool only grows. Each cube's color is
 * sampled from the destroyed enemy's texture, and one AudioSource plays both the explosion and
 * pickup sounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class CubePickupManager : MonoBehaviour
{
    private FPSPlayer player;
    private PointSystemManager pointSystem;

    public PointSystemManager PointSystem
    {
        get
        {
            return pointSystem;
        }
    }

	public Transform poolTransform;
	public List<CubePickup> pool = new List<CubePickup>();
	public GameObject CubePrefab;
	
	public bool pause = true;
	
	private static int CubesPerEnemy = 10;
    public AudioClip pickupSound;
    public AudioClip explosionSound;

    private AudioSource audioSource;

	#region Monobehaviour
    private void Awake()
	{
		Locator.Add(this, true);

        audioSource = GetComponent<AudioSource>();
		
        InitializePool();

        SetPoolItems();
    }

    private void Start()
	{
		player = Locator.Get<FPSPlayer>();
        pointSystem = Locator.Get<PointSystemManager>();
    }

    private bool activeCubes;
    void Update()
    {
        activeCubes = false;

        foreach (CubePickup item in pool)
        {
			if (item.gameObject.activeSelf)
			{
                activeCubes = true;
            }
        }
    }
    #endregion Monobehaviour
    
    public void SpawnBlocks(Vector3 position, Material material)
    {
        if (!player)
        {
            player = Locator.Get<FPSPlayer>();
        }
		
        // Playing enemy destroyed sound
	    audioSource.PlayOneShot(explosionSound);

        int spawnedCount = 0;

        // The cast assumes the material's main texture is a Texture2D; GetPixel also needs that
        // texture to be readable.
        Texture2D texture = (Texture2D)material.mainTexture;
        
        // These are multipliers, not sizes: a 512-wide texture gives 8 and 16, which
        // GetColorFromTexture uses to scale its pixel coordinates.
        int cubeTextureWidth = texture.width / 64;
        int cubeTextureHeight = texture.width / 32;
        

		for (int i = 0; i < pool.Count && spawnedCount < CubesPerEnemy; i++)
		{
			if (pool[i].gameObject.activeSelf == false)
			{
				pool[i].ActivateCube(position, GetColorFromTexture(texture, cubeTextureWidth, cubeTextureHeight));
				spawnedCount++;
			}
		}

		// Any cubes the free pool could not cover are made from the prefab, parented under
		// poolTransform and kept in the pool for later bursts.
		if (spawnedCount < CubesPerEnemy)
		{
			for (; spawnedCount < CubesPerEnemy; spawnedCount++)
			{
				GameObject newPoolItem = Instantiate(CubePrefab);
				
				if (!newPoolItem)
				{
					continue;
				}
				
				newPoolItem.transform.SetParent(poolTransform);
				CubePickup newPoolReference = newPoolItem.GetComponent<CubePickup>();
				
				if (newPoolReference)
				{
					pool.Add(newPoolReference);
				}

                newPoolReference.manager = this;
                newPoolReference.ActivateCube(position, GetColorFromTexture(texture, cubeTextureWidth, cubeTextureHeight));
            }
			
		}
    }

    public Color GetColorFromTexture(Texture2D texture, int width, int height)
	{
		if (!texture)
        {
            return Color.white;
        }
        
        // Integer Random.Range excludes the maximum, giving 0, 1 or 2; 2 is then remapped to 3, so
        // row 2 is never chosen.
        int selectedY = Random.Range(0, 3);

        if (selectedY == 2)
        {
            selectedY = 3;
        }
        int minX = 0;
        int maxX = 0;

		// Each row has its own column range, maximum excluded: row 0 uses columns 1 to 2, row 1
		// uses 0 to 3, and row 3 uses 0 to 5.
		switch (selectedY)
		{
			case 0:
				minX = 1;
				maxX = 3;
				break;
			case 1:
				maxX = 4;
				break;
			case 3:
				maxX = 6;
				break;
		}

        int selectedX = Random.Range(minX, maxX);
        
        // A random pixel inside the chosen 8 by 8 cell, then scaled. For example, row 1, column 2
        // and offsets 5 and 3 give (21, 11), and with multipliers 8 and 16 the sample is taken at
        // (168, 176).
        int pixelX = selectedX * 8 + Random.Range(0, 8);
        int pixelY = selectedY * 8 + Random.Range(0, 8);

        return texture.GetPixel(pixelX * width, pixelY * height);
    }

    public void PlaySound()
    {
        audioSource.PlayOneShot(pickupSound);
    }
	
	public void InitializePool()
	{
		// Every child of poolTransform must carry a CubePickup, since SetPoolItems dereferences
		// each entry.
		for (int i = 0; i < poolTransform.childCount; i++)
		{
			pool.Add(poolTransform.GetChild(i).GetComponent<CubePickup>());
		}
	}

	public void SetPoolItems()
	{
		for (int i = 0; i < pool.Count; i++)
		{
			pool[i].manager = this;
		}
	}
}
