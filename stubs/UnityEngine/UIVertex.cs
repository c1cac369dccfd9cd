// Stand-in for UnityEngine.UIVertex: a vertex of a UI mesh (plain).
namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
    }
}
