/*
 * Holds a trailer text reference; its Start method does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextScalingMenuScript : MonoBehaviour
{
    [SerializeField]
    public Text m_VideoGameTrailerText;

    void Start ()
    {

    }
}
