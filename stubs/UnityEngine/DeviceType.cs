// Stand-in for UnityEngine.DeviceType.
namespace UnityEngine
{
    public enum DeviceType
    {
    }
}
