// Stand-in for the Xbox One StreamingInstall plugin's StreamingInstallManager: with no console nothing is streamed in, so no chunk reports installed and the install order cannot change.
using System;

namespace StreamingInstall
{
    public static class StreamingInstallManager
    {
        public enum InstallModeType
        {
            Standard
        }

        public static event Action OnInstallCompleted;
        public static event Action<uint> OnChunkInstalled;
        public static event Action<uint> OnProgressChanged;

        public static bool IsPackageFullyInstalled { get { return false; } }

        public static void Create(InstallModeType mode)
        {
        }

        public static void Destroy()
        {
        }

        public static bool IsChunkInstalled(uint chunkId)
        {
            return false;
        }

        public static bool UpdateInstallOrder(int[] chunkIds, int count)
        {
            return false;
        }

        internal static void Reset()
        {
            OnInstallCompleted = null;
            OnChunkInstalled = null;
            OnProgressChanged = null;
        }
    }
}
