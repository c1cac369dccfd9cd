// Stand-in for UnityEngine.GUILayout: automatic-layout GUI, plain (nothing laid out, drawn or clicked); an area shifts the GUI origin as a group does.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { GUI.BeginGroup(screenRect); }

        public static void BeginArea(Rect screenRect, GUIStyle style) { GUI.BeginGroup(screenRect); }

        public static void EndArea() { GUI.EndGroup(); }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }

        public static void EndHorizontal() { }

        public static void BeginVertical(params GUILayoutOption[] options) { }

        public static void EndVertical() { }

        public static void FlexibleSpace() { }

        public static void Space(float pixels) { }

        public static void Label(string text, params GUILayoutOption[] options) { }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }

        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }

        /// <summary>
        /// Unity's GUILayout.Button and RepeatButton return true in the event that clicks them, but
        /// this stub never reports a click and always returns false.
        /// </summary>
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }

        public static bool RepeatButton(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Type.fixedWidth, width); }

        public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Type.fixedHeight, height); }
    }
}
