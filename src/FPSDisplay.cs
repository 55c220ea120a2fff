/*
 * Frames-per-second readout in the top left corner, switched on and off from the settings popup.
 * The frame time is smoothed so the number does not flicker.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    private float frameTime;
    private string text = string.Empty;
    private GUIStyle style;

    void Update()
    {
        frameTime += (Time.unscaledDeltaTime - frameTime) * 0.1f;
        if (frameTime > 0f)
        {
            text = string.Format("{0:0.0} ms ({1:0.} fps)", frameTime * 1000f, 1f / frameTime);
        }
    }

    void OnGUI()
    {
        if (style == null)
        {
            style = new GUIStyle();
            style.fontSize = Screen.height * 2 / 100;
            style.normal.textColor = Color.white;
        }
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height * 2 / 100), text, style);
    }
}
