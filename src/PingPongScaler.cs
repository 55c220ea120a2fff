/*
 * Makes an object's scale pulse back and forth between a minimum size and MaxSize over time,
 * keeping the original signs of x and y. The minimum is the starting x scale or a custom value. z
 * follows the same size unless the object is 2D, and isScaling pauses the effect.
 */
using UnityEngine;

public class PingPongScaler : MonoBehaviour
{
    public bool bIs2DObject;

    public float MaxSize = 2;

    public float ScaleTime = 1;

    float MinX;
    bool xIsNegative = false;
    bool yIsNegative = false;

    /// <summary>
    /// If there are less scalers than purple staras in the level selecte use this to fix the size.
    /// </summary>
    [Header("Check for custom minimum size")]
    [SerializeField]bool customMinSize;
    [SerializeField]float customMin;

    public bool isScaling = true;

    public void Start()
    {
        // Only the size of x is used. The sign of y is recorded, but y's own size is discarded.
        MinX = transform.localScale.x;

        if(MinX < 0)
        {
            xIsNegative = true;

            MinX *= -1;
        }
        if (transform.localScale.y < 0)
        {
            yIsNegative = true;
        }

        // The custom minimum replaces the size read from the transform.
        if (customMinSize)
        {
            MinX = customMin;
        }

        
    }

    private void Update()
    {
        if (isScaling)
        {
            // With MinX 1, MaxSize 2 and ScaleTime 1, PingPong rises from 0 to 1 over one second
            // and falls back, so the scale goes 1 to 2 to 1 over two seconds. A larger ScaleTime
            // slows the pulse.
            float x = (MinX + Mathf.PingPong(Time.time / ScaleTime, MaxSize - MinX));
            transform.localScale = new Vector3(x * (xIsNegative == false ? 1 : -1),
                x * (yIsNegative == false ? 1 : -1),
                bIs2DObject == false ? x : 1);
        }
        
    }
}
