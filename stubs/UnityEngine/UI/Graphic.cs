// Stand-in for UnityEngine.UI.Graphic: the base of the UI graphics (plain); a cross-fade sets the canvas renderer colour to its target at once, leaving color as it is.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        internal Material material;
        internal Color canvasRendererColor = Color.white;

        public Color color { get; set; } = Color.white;

        public Material materialForRendering { get { return material ?? (material = new Material("Shader \"UI/Default\" {}")); } }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            float alpha = useAlpha ? targetColor.a : canvasRendererColor.a;
            canvasRendererColor = new Color(targetColor.r, targetColor.g, targetColor.b, alpha);
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRendererColor = new Color(canvasRendererColor.r, canvasRendererColor.g, canvasRendererColor.b, alpha);
        }
    }
}
