// Stand-in for UnityEngine.RuntimePlatform: the platform the player runs on.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        PS3 = 9,
        XBOX360 = 10,
        Android = 11,
        LinuxPlayer = 13,
        PS4 = 25,
        XboxOne = 27
    }
}
