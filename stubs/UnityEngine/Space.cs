// Stand-in for UnityEngine.Space: the space a Transform moves or turns in.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
