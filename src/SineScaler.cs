/*
 * Pulses a UI element's scale each frame as midScale × ratio^sin(time × rate), so it swings
 * between midScale / ratio and midScale × ratio; for example, midScale 1 and ratio 2 give 0.5 to
 * 2.
 */
using UnityEngine;
using UnityEngine.UI;


public class SineScaler : MonoBehaviour
{
    public float rate;
    public float midScale;
    // The amount that the midScale is scaled by Sin(x)
    public float ratio;

    private RectTransform rectTransform;
    private Vector2 scale;

    void Start()
    {
        rectTransform = this.GetComponent<RectTransform>();
    }

    void Update()
    {
        scale = midScale * Mathf.Pow(ratio, Mathf.Sin(Time.time * rate)) * Vector2.one;

        rectTransform.localScale = scale;
    }

    void PingPong()
    {
        this.transform.localScale = Mathf.PingPong(Time.time * rate, ratio) * Vector3.one;
    }
}
