/*
 * The hunger readout, shown when the player's hunger is switched on. FPSPlayer writes the hunger
 * points to hungerGui and colours the text (textColor while low, then yellow, then red); each
 * frame the GUIText on this object shows the value. The readout is made of two of these, the
 * text and its shadow, each with its own textColor, which it starts in.
 */
using UnityEngine;

public class HungerText : MonoBehaviour
{
    [HideInInspector] public float hungerGui;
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
            label.text = "饥饿: " + hungerGui.ToString();
        }
    }
}
