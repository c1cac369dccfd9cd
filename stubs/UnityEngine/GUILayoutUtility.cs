// Stand-in for UnityEngine.GUILayoutUtility: plain; no layout pass runs, so the last rect is the one Unity gives before layout (0, 0, 1, 1).
namespace UnityEngine
{
    public static class GUILayoutUtility
    {
        public static Rect GetLastRect() { return new Rect(0f, 0f, 1f, 1f); }
    }
}
