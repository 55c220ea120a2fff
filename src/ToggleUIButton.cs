/*
 * Holds an Inspector-assigned array of button objects and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleUIButton : MonoBehaviour
{
    public GameObject[] m_Buttons;

}
