// Stand-in for the image effects helper (Standard Assets ImageEffects.RenderDistortion).
using UnityEngine;

public static class ImageEffects
{
    // Sets the distortion's values on the material; nothing is drawn here.
    public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
    {
        material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
        material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
    }
}
