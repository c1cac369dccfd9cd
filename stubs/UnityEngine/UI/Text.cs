// Stand-in for UnityEngine.UI.Text: the text it shows (plain); its generator lays the text out one glyph per character.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        readonly TextGenerator generator = new TextGenerator();
        string value = "";

        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }

        public TextGenerator cachedTextGenerator
        {
            get
            {
                generator.Populate(value);
                return generator;
            }
        }
    }
}
