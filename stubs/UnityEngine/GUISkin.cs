// Stand-in for UnityEngine.GUISkin: a set of styles, kept as given; GetStyle finds a custom style by name.
using System;

namespace UnityEngine
{
    public class GUISkin : Object
    {
        public GUIStyle box { get; set; } = new GUIStyle();

        public GUIStyle button { get; set; } = new GUIStyle();

        public GUIStyle toggle { get; set; } = new GUIStyle();

        public GUIStyle label { get; set; } = new GUIStyle();

        public GUIStyle textField { get; set; } = new GUIStyle();

        public GUIStyle textArea { get; set; } = new GUIStyle();

        public GUIStyle window { get; set; } = new GUIStyle();

        public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle();

        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();

        public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];

        /// <summary>
        /// Only customStyles are searched here, but Unity's GetStyle also finds the built-in styles
        /// such as "button" or "label" by name.
        /// </summary>
        public GUIStyle GetStyle(string styleName)
        {
            foreach (GUIStyle style in customStyles)
                if (style != null && string.Equals(style.name, styleName, StringComparison.OrdinalIgnoreCase)) return style;
            Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "' "
                + (Event.current != null ? Event.current.type.ToString() : "<called outside OnGUI>"));
            return GUIStyle.none;
        }
    }
}
