/*
 * A pooled cube that CubePickupManager activates at an explosion point. ActivateCube places and
 * flings it; Update pulls it toward the player once close and collects it on contact. The cube
 * disables itself when its lifetime runs out. Collecting adds one unit to BlockCurrency and asks
 * the manager for sound and points, so manager must be assigned before a cube can be collected.
 */
using UnityEngine;


public class CubePickup : MonoBehaviour
{
	public Vector3 playerPositionOffset
	{
		get
		{
			return
				player.transform.position + new Vector3(0, 0.5f, 0);
		}
	}

	public Vector3 position
	{
		get
		{
			return transform.position;
		}
	}
	
	[HideInInspector]
	public CubePickupManager manager;
	private float curTimer;

	private float lifetime = 5;
    
	private float grabDistance = 2.5f;
	private float pickUpDistance = 1f;

	private float flySpeed = 40;
	private float forwardSpeed = 4;

    private BoxCollider box;
    private Material material;

    private Transform PlayerTransform;
    private Rigidbody rigidbody;

	private FPSPlayer player;

	public int m_UpForce = 100;
    public int m_OutwardForce = 1000;
	
	/// <summary>
	/// Components are fetched lazily because ActivateCube runs on an inactive pooled cube whose
	/// Awake and Start may not have run yet.
	/// </summary>
	private void GetDependencies()
	{
		if (!material)
		{
			material = GetComponent<MeshRenderer>().material;
        }
        if (!rigidbody)
        {
            rigidbody = GetComponent<Rigidbody>();
        }
        if (!box)
        {
            box = GetComponent<BoxCollider>();
        }
		if (!player)
		{
			player = Locator.Get<FPSPlayer>();
        }
	}
	
	public void ActivateCube(Vector3 position, Color color)
	{
		GetDependencies();

        material.color = color;
        
		int randomX = Random.Range(-1, 2);
        int randomZ = Random.Range(-1, 2);
		float randomRadius = Random.Range(0.1f, 1f);
        float randomSpawnY = Random.Range(0.25f, 2.5f);

        transform.position = position + 
			new Vector3(randomX*randomRadius, randomSpawnY, randomZ * randomRadius);
		// Integer Random.Range excludes the upper bound, so the lifetime is a whole number of
		// seconds from 5 to 9.
		lifetime = Random.Range(5, 10);
        curTimer = Time.time + lifetime;

        gameObject.SetActive(true);

        // Clearing velocity first keeps a reused cube from carrying motion left over from its last
        // flight.
        rigidbody.velocity = Vector3.zero;



        float randomposX = Random.Range(-m_OutwardForce, m_OutwardForce);
        float randomposZ = Random.Range(-m_OutwardForce, m_OutwardForce);
        float randomposY = Random.Range(m_UpForce, m_UpForce + 100);

        // A one-off random push: sideways up to m_OutwardForce in either direction, and upward
        // between m_UpForce and m_UpForce plus 100.
        rigidbody.AddForce(new Vector3(randomposX, randomposY, randomposZ));

		rigidbody.velocity += player.transform.forward * forwardSpeed;
	}
	
	private void Update()
	{
        if (Time.time >= curTimer)
        {
            // Disabling does not stop the rest of this Update, so a cube can still be collected in
            // its last frame.
            gameObject.SetActive(false);
		}

		if (!player)
		{
			return;
        }
		
		Vector3 diff = player.transform.position - position;

		float distanceSqr = Vector3.SqrMagnitude(diff);

		Debug.DrawLine(position, position + diff.normalized * grabDistance, Color.yellow);
		// Squared distances avoid a square root; 2.5 squared is 6.25. Inside that radius, velocity
		// is overwritten every frame to fly at 40 units per second toward a point half a unit
		// above the player.
		if (distanceSqr < (grabDistance * grabDistance))
		{
			rigidbody.velocity = (playerPositionOffset - transform.position).normalized * flySpeed;
		}
		
		diff = playerPositionOffset - position;
		distanceSqr = Vector3.SqrMagnitude(diff);
		
		Debug.DrawLine(position, position + diff.normalized * pickUpDistance, Color.green);
		if (distanceSqr < (pickUpDistance * pickUpDistance))
		{
			OnCollect();
		}
	}
	
	public void OnCollect()
	{
		// Deactivating returns the cube to the pool, where SpawnBlocks can reuse it.
		gameObject.SetActive(false);
        BlockCurrency.Add(1);
		
        manager.PlaySound();

		if (manager.PointSystem)
		{
			manager.PointSystem.SetEnemyBlockPoints();
        }
	}
}
