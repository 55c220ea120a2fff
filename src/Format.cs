/*
 * Builds rich-text strings for Unity's console by wrapping a message in bold or color tags, or in
 * caller-given open and close strings. The params overloads wrap first and then run string.Format,
 * so placeholders such as {0} in the message are filled after the tags are added.
 */
using UnityEngine;
public static class Format
{
    public static string Log(string message, bool bold)
    {
        return bold ? string.Format("<b>{0}</b>", message) : message;
    }

    public static string Log(string message, bool bold, params object[] args)
    {
        message = Format.Log(message, bold);
        return string.Format(message, args);
    }

    public static string Log(string message, string options, string close)
    {
        // The options string goes before the message and close after it: ("hi", "<i>", "</i>")
        // gives <i>hi</i>.
        return string.Format("{1}{0}{2}", message, options, close);
    }

    public static string Log(string message, string options, string close, params object[] args)
    {
        message = Format.Log(message, options, close);
        return string.Format(message, args);
    }

    public static string Log(string message, Color color)
    {
        return string.Format("<color={0}>{1}</color>", Format.ColorToHex(color), message);
    }

    public static string Log(string message, Color color, params object[] args)
    {
        message = Format.Log(message, color);
        return string.Format(message, args);
    }

    public static string Log(string message, bool bold, Color color)
    {
        message = Format.Log(message, bold);
        return string.Format("<color={0}>{1}</color>", Format.ColorToHex(color), message);
    }

    public static string Log(string message, bool bold, Color color, params object[] args)
    {
        message = Format.Log(message, bold, color);
        return string.Format(message, args);
    }

    /// <summary>
    /// Only red, green and blue are written, and alpha is dropped. A Color argument converts
    /// implicitly to Color32, so pure red (1, 0, 0) becomes 255, 0, 0 and then #FF0000.
    /// </summary>
    private static string ColorToHex(Color32 color)
    {
        string text = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return string.Format("#{0}", text);
    }
}
