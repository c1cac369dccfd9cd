// Stand-in for UnityEngine.GUIContent: the text and image of a GUI element, kept as given.
namespace UnityEngine
{
    public class GUIContent
    {
        static readonly GUIContent noContent = new GUIContent(string.Empty);

        public GUIContent()
        {
            text = string.Empty;
        }

        public GUIContent(string text)
        {
            this.text = text;
        }

        public GUIContent(string text, Texture image)
        {
            this.text = text;
            this.image = image;
        }

        public static GUIContent none { get { return noContent; } }

        public string text { get; set; }

        public Texture image { get; set; }
    }
}
