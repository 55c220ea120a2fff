/*
 * Plays the CubesAmount clip on wake when an Animation component is present.
 */
using UnityEngine;

public class CurrencyScaleAnimation : MonoBehaviour
{
    private void Awake()
    {
        Animation animation = GetComponent<Animation>();
        if (animation)
        {
            animation.Play("CubesAmount");
        }
    }
}
