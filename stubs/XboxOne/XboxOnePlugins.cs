// Stand-in for the Xbox One plugins' static state: forgets what the plugins hold when the host resets.
namespace XboxOne
{
    internal static class XboxOnePlugins
    {
        /// <summary>HRESULT_FROM_WIN32(ERROR_DEVICE_NOT_CONNECTED): the result of a call that needs the console.</summary>
        internal const uint NoConsole = 0x8007048F;

        /// <summary>Whether a test's own call has started the stand-in console (StandIn.XboxOneConsole).</summary>
        internal static bool consoleRunning;

        internal static void Reset()
        {
            consoleRunning = false;
            Storage.StorageManager.Reset();
            Storage.ConnectedStorage.Reset();
            Users.UsersManager.Reset();
            StreamingInstall.StreamingInstallManager.Reset();
        }
    }
}
