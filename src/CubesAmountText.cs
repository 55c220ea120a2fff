/*
 * Displays the cube balance as plain text, reading PlayerPrefs every frame with the same key
 * string as BlockCurrency.Data, so the two must stay equal.
 */
using UnityEngine;
using UnityEngine.UI;

public class CubesAmountText : MonoBehaviour
{
    private Text MyText;

    private void OnEnable()
    {
        if (!MyText)
        {
            MyText = GetComponent<Text>();
        }
        MyText.text = "x " + PlayerPrefs.GetInt("CubesPickup").ToString();
    }

    private void Update()
    {
        if (MyText != null)
        {
            MyText.text = "x " + PlayerPrefs.GetInt("CubesPickup").ToString();
        }
    }
}
