// Stand-in for UnityEngine.SystemInfo: the machine this runs on, a desktop; its graphics device is not known here, so the version is empty.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }

        public static string graphicsDeviceVersion { get { return string.Empty; } }
    }
}
