// Stand-in for the engine's immediate-mode GUI (UnityEngine.GUI): nothing is drawn; a button reports the click a test or run set.
namespace UnityEngine
{
    public class GUI
    {
        // Stand-in hook, not an engine member: a GUI click (screen point, origin top left) waiting for the
        // next OnGUI. The first GUI.Button whose rect contains it returns true and uses it up.
        public static Vector2? pendingClick;

        public static int depth { get; set; }

        public static Color backgroundColor { get; set; } = Color.white;

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }

        public static void Label(Rect position, Texture image)
        {
        }

        public static bool Button(Rect position, string text)
        {
            return TakeClick(position);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return TakeClick(position);
        }

        public static bool Button(Rect position, Texture image)
        {
            return TakeClick(position);
        }

        private static bool TakeClick(Rect position)
        {
            if (!pendingClick.HasValue)
            {
                return false;
            }
            Vector2 p = pendingClick.Value;
            if (p.x < position.x || p.x >= position.x + position.width || p.y < position.y || p.y >= position.y + position.height)
            {
                return false;
            }
            pendingClick = null;
            return true;
        }
    }
}
