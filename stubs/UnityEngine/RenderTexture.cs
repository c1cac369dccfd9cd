// Stand-in for UnityEngine.RenderTexture: plain (nothing is drawn into it); keeps its size and settings, and the active target.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }

        public bool generateMips { get; set; } = true;

        public bool useMipMap { get; set; }

        public void DiscardContents()
        {
        }

        internal static void Reset() { active = null; }
    }
}
