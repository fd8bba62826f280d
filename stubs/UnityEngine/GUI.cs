// Stand-in for the Unity engine: immediate-mode GUI that draws nothing (no button is ever pressed).
namespace UnityEngine
{
    public class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) => false;
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle GetStyle(string styleName) => new GUIStyle { name = styleName };
    }

    public sealed class GUIStyle
    {
        public string name { get; set; }
        public TextAnchor alignment { get; set; }
    }
}
