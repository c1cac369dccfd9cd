// Stand-in for UnityEngine.UILineInfo: a line of generated text, by the index of its first character (plain).
namespace UnityEngine
{
    public struct UILineInfo
    {
        public int startCharIdx;
    }
}
