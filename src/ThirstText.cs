/*
 * The thirst readout, shown when the player's thirst is switched on. FPSPlayer writes the thirst
 * points to thirstGui and colours the text (textColor while low, then yellow, then red); each
 * frame the GUIText on this object shows the value. The readout is made of two of these, the
 * text and its shadow, each with its own textColor, which it starts in.
 */
using UnityEngine;

public class ThirstText : MonoBehaviour
{
    [HideInInspector] public float thirstGui;
    public Color textColor = Color.white;

    private GUIText label;

    void Start()
    {
        label = GetComponent<GUIText>();
        if (label)
        {
            label.material.color = textColor;
        }
    }

    void Update()
    {
        if (label)
        {
            label.text = "口渴: " + thirstGui.ToString();
        }
    }
}
