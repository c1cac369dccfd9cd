// Stand-in for UnityEngine.ScaleMode: how GUI.DrawTexture fits a texture into its rect.
namespace UnityEngine
{
    public enum ScaleMode
    {
        StretchToFill = 0,
        ScaleToFit = 2
    }
}
