// Stand-in for UnityEngine.TextGenerator: a UI text laid out one glyph per character plus the end-of-text one, a line after each '\n' (no font, so no wrapping).
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextGenerator
    {
        readonly List<UILineInfo> lines = new List<UILineInfo>();

        public int characterCount { get; private set; }

        public int lineCount { get { return lines.Count; } }

        public void GetLines(List<UILineInfo> lines)
        {
            lines.Clear();
            lines.AddRange(this.lines);
        }

        internal void Populate(string text)
        {
            characterCount = text.Length + 1;
            lines.Clear();
            lines.Add(new UILineInfo { startCharIdx = 0 });
            for (int i = 0; i < text.Length; i++)
                if (text[i] == '\n') lines.Add(new UILineInfo { startCharIdx = i + 1 });
        }
    }
}
