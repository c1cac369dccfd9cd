// Stand-in for UnityEngine.Touch: a finger on the screen, as the host sets it on Input.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }
    }
}
