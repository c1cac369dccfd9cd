// Stand-in for UnityEngine.GUIStyle: settings kept as given; CalcSize/CalcHeight are a simple deterministic estimate (a character half the font size wide, a line 1.2 times it high).
using System;

namespace UnityEngine
{
    public class GUIStyle
    {
        const int defaultFontSize = 13;

        static readonly GUIStyle noStyle = new GUIStyle();

        public GUIStyle()
        {
            name = string.Empty;
            normal = new GUIStyleState();
            active = new GUIStyleState();
            margin = new RectOffset();
            padding = new RectOffset();
        }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            normal = new GUIStyleState(other.normal);
            active = new GUIStyleState(other.active);
            margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            font = other.font;
            fontSize = other.fontSize;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
        }

        public static GUIStyle none { get { return noStyle; } }

        public string name { get; set; }

        public GUIStyleState normal { get; set; }

        public GUIStyleState active { get; set; }

        public RectOffset margin { get; set; }

        public RectOffset padding { get; set; }

        public Font font { get; set; }

        public int fontSize { get; set; }

        public TextAnchor alignment { get; set; }

        public bool wordWrap { get; set; }

        public float lineHeight { get { return Mathf.Round(1.2f * Size); } }

        int Size { get { return fontSize > 0 ? fontSize : defaultFontSize; } }

        float CharWidth { get { return 0.5f * Size; } }

        /// <summary>
        /// This stub ignores content.image, but Unity's CalcSize makes room for the image beside or
        /// above the text.
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = Lines(content);
            int longest = 0;
            foreach (string line in lines) longest = Math.Max(longest, line.Length);
            return new Vector2(longest * CharWidth + padding.horizontal, lines.Length * lineHeight + padding.vertical);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            if (!wordWrap) return CalcSize(content).y;
            int perRow = Math.Max(1, (int)((width - padding.horizontal) / CharWidth));
            int rows = 0;
            foreach (string line in Lines(content)) rows += Math.Max(1, (line.Length + perRow - 1) / perRow);
            return rows * lineHeight + padding.vertical;
        }

        static string[] Lines(GUIContent content) { return (content.text ?? string.Empty).Split('\n'); }

        public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
    }
}
