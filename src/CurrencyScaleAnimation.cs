using UnityEngine;

public class CurrencyScaleAnimation : MonoBehaviour
{
    private void Awake()
    {
        Animation animation = GetComponent<Animation>();
        if ((bool)animation)
        {
            animation.Play("CubesAmount");
        }
    }
}
