// Stand-in for UnityEngine.RectTransform: the Transform of a UI object with its size; rect is computed from sizeDelta around Unity's default pivot and anchors.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Rect rect { get { return new Rect(-0.5f * sizeDelta.x, -0.5f * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }
}
