using UnityEngine;

public class Spin : MonoBehaviour
{
    public float speed = 10;

	// Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up, speed * Time.deltaTime);
    }
}
