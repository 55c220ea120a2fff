/*
 * Each frame copies the assigned player Rigidbody's velocity and speed into serialized fields,
 * where the Inspector shows them.
 */
using UnityEngine;

public class GetVelocity : MonoBehaviour
{
    [SerializeField]
    private Vector3 velocity;
    [SerializeField]
    private float linearVelocity;
    public Rigidbody player;
	
	
	void Start()
    {
    }

	
    void Update()
    {
        velocity = player.velocity;
        linearVelocity = velocity.magnitude;
    }
}
