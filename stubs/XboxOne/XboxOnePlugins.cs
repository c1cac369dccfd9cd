// Stand-in for the Xbox One plugins' static state: forgets what the plugins hold when the host resets.
namespace XboxOne
{
    internal static class XboxOnePlugins
    {
        /// <summary>HRESULT_FROM_WIN32(ERROR_DEVICE_NOT_CONNECTED): the result of a call that needs the console.</summary>
        internal const uint NoConsole = 0x8007048F;

        internal static void Reset()
        {
            Storage.StorageManager.Reset();
            Users.UsersManager.Reset();
            StreamingInstall.StreamingInstallManager.Reset();
        }
    }
}
