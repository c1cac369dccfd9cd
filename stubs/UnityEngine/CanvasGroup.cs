// Stand-in for UnityEngine.CanvasGroup: the alpha of a UI subtree (plain).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
