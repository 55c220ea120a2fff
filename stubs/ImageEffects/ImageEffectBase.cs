// Stand-in for the image effects base component (Standard Assets ImageEffectBase).
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    // The shader the effect's material is made from.
    public Shader shader;

    private Material m_Material;

    protected Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(shader);
            }
            return m_Material;
        }
    }
}
