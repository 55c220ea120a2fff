/*
 * Gives a muzzle flash a new random look on each frame the game is not paused. Scale becomes
 * scaleVector times a factor from scaleParam to three times scaleParam, and z rotation a value
 * from 0 to 90 × rotationSpeed degrees.
 */
using UnityEngine;

public class MuzzleFX : MonoBehaviour
{
    public float scaleParam = 0.5f;
    public Vector3 scaleVector = Vector3.one;
    public float rotationSpeed = 0.5f;

    public void Update()
    {
        if (Time.timeScale == 0)
            return;

        transform.localScale = scaleVector * Random.Range(scaleParam, scaleParam * 3);

        Vector3 angles = transform.localEulerAngles;
        angles.z = Random.Range(0, 90 * rotationSpeed);
        transform.localEulerAngles = angles;
    }
}
