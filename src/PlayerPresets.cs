/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class PlayerPresets : MonoBehaviour
{

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
