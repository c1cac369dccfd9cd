// Stand-in for UnityEngine.GUI: immediate-mode GUI, plain (nothing drawn); its state keeps what it is given, groups shift the GUI origin for real, and a button is
// pressed by the mouse button going up over it (a repeat button: going down) in an OnGUI call.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        static GUISkin currentSkin;
        static readonly Stack<Vector2> groups = new Stack<Vector2>();

        public static Color color { get; set; } = Color.white;

        public static Color backgroundColor { get; set; } = Color.white;

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static bool enabled { get; set; } = true;

        public static int depth { get; set; }

        public static GUISkin skin
        {
            get { return currentSkin ?? (currentSkin = new GUISkin()); }
            set { currentSkin = value; }
        }

        internal static Vector2 origin { get { return groups.Count == 0 ? Vector2.zero : groups.Peek(); } }

        public static void Label(Rect position, string text) { }

        public static void Label(Rect position, string text, GUIStyle style) { }

        public static void Label(Rect position, Texture image, GUIStyle style) { }

        public static void Label(Rect position, GUIContent content, GUIStyle style) { }

        public static void Box(Rect position, string text, GUIStyle style) { }

        public static void Box(Rect position, GUIContent content, GUIStyle style) { }

        public static bool Button(Rect position, string text) { return Clicked(position, EventType.MouseUp); }

        public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(position, EventType.MouseUp); }

        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Clicked(position, EventType.MouseUp); }

        public static bool RepeatButton(Rect position, string text, GUIStyle style) { return Clicked(position, EventType.MouseDown); }

        public static void DrawTexture(Rect position, Texture image) { }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }

        /// <summary>Whether the current event is the mouse button going down or up (as given) over the enabled control's rect.</summary>
        static bool Clicked(Rect position, EventType type)
        {
            Event e = Event.current;
            return enabled && e != null && e.type == type && new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height).Contains(e.mousePosition);
        }

        public static void BeginGroup(Rect position) { groups.Push(origin + new Vector2(position.x, position.y)); }

        public static void EndGroup()
        {
            if (groups.Count > 0) groups.Pop();
            else Debug.LogError("GUI Error: You are popping more GUIClips than you pushed. Make sure they are balanced.");
        }

        internal static void Reset()
        {
            currentSkin = null;
            groups.Clear();
            color = backgroundColor = Color.white;
            matrix = Matrix4x4.identity;
            enabled = true;
            depth = 0;
        }
    }
}
