/*
 * Distorts the camera image with a twirl. Every rendered frame goes through
 * ImageEffects.RenderDistortion with the public angle, center and radius, so editing these fields
 * changes the output live.
 */
using UnityEngine;

// A sample component on how to implement a custom effect.
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Displacement/Twirl")]
public class TwirlEffect : ImageEffectBase
{
    public Vector2 radius = new Vector2(0.3f, 0.3f);
    public float angle = 50;
    public Vector2 center = new Vector2(0.5f, 0.5f);

    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
    }
}
