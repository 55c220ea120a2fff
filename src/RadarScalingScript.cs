/*
 * Scales the radar distance once at Start by the screen width relative to 414 pixels.
 */
using UnityEngine;

public class RadarScalingScript : MonoBehaviour
{
    public NewRadarScript m_RadarDistance;

    // Use this for initialization
    void Start()
    {
        InitaliseRadarScale();
    }

    void InitaliseRadarScale()
    {
        float screenScale = Screen.width / 414f;
        // The factor is cut to tenths before use, so width 828 gives 2.0: Distance is multiplied
        // by 20 and then divided by 10.
        m_RadarDistance.Distance *= (int)(screenScale * 10);
        m_RadarDistance.Distance /= 10;
    }
}
