// Stand-in for UnityEngine.LightShadows: the shadow kind of a Light.
namespace UnityEngine
{
    public enum LightShadows
    {
        None = 0
    }
}
