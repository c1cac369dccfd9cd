// Stand-in for the Xbox One plugins' static state: forgets what the plugins hold when the host resets.
namespace XboxOne
{
    internal static class XboxOnePlugins
    {
        /// <summary>HRESULT_FROM_WIN32(ERROR_DEVICE_NOT_CONNECTED): the result of a call that needs the console.</summary>
        internal const uint NoConsole = 0x8007048F;

        /// <summary>Whether a test's own call has started the stand-in console (StandIn.XboxOneConsole).</summary>
        internal static bool consoleRunning;

        /// <summary>What the plugins answer on a frame: the storage calls' completions, and the next chunk of a streaming install.</summary>
        internal static void RunCallbacks()
        {
            Storage.StorageManager.RunCallbacks();
            if (consoleRunning) StreamingInstall.StreamingInstallManager.InstallNext();
        }

        internal static void Reset()
        {
            consoleRunning = false;
            Storage.StorageManager.Reset();
            Storage.ConnectedStorage.Reset();
            TextSystems.TextSystemsManager.Reset();
            Users.UsersManager.Reset();
            StreamingInstall.StreamingInstallManager.Reset();
        }
    }
}
