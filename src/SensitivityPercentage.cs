/*
 * Shows the slider's value times ten as a percentage in the Text on the same object, once at start
 * and again on every slider change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SensitivityPercentage : MonoBehaviour
{
    Text m_Text;
    public Slider m_Slider;

	// Use this for initialization
	void Start ()
    {
        m_Text = GetComponent<Text>();
        ChangeText();

        m_Slider.onValueChanged.AddListener(delegate {
            ChangeText();
        });
	}
	
	void ChangeText()
    {
        // A slider value of 5 shows "50%", and 0.25 shows "2.5%".
        m_Text.text = (m_Slider.value * 10 ).ToString() + "%";
    }
}
