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
        float _calculateScale = Screen.width / 414f;
        m_RadarDistance.Distance *= (int)(_calculateScale * 10);
        m_RadarDistance.Distance /= 10;
    }
}
