// Stand-in for the Xbox One StreamingInstall plugin's StreamingInstallManager: with no console nothing is streamed in, so no
// chunk reports installed and the install order cannot change. On a console started by a test's own call with a package
// still streaming in (StandIn.XboxOneConsole.StreamInstall), a chunk installs every 30th frame in the install order, which
// UpdateInstallOrder may change as long as it names only chunks still to install.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StreamingInstall
{
    public static class StreamingInstallManager
    {
        public enum InstallModeType
        {
            Standard
        }

        static readonly HashSet<uint> installed = new HashSet<uint>();
        static readonly List<uint> toInstall = new List<uint>();
        static int packageChunks;

        public static event Action OnInstallCompleted;
        public static event Action<uint> OnChunkInstalled;
        public static event Action<uint> OnProgressChanged;

        public static bool IsPackageFullyInstalled { get { return XboxOne.XboxOnePlugins.consoleRunning && toInstall.Count == 0; } }

        public static void Create(InstallModeType mode)
        {
        }

        public static void Destroy()
        {
        }

        public static bool IsChunkInstalled(uint chunkId)
        {
            return installed.Contains(chunkId);
        }

        public static bool UpdateInstallOrder(int[] chunkIds, int count)
        {
            List<uint> order = chunkIds.Take(count).Select(id => (uint)id).ToList();
            if (count > chunkIds.Length || order.Distinct().Count() != count || !order.All(toInstall.Contains)) return false;
            toInstall.RemoveAll(order.Contains);
            toInstall.InsertRange(0, order);
            return true;
        }

        /// <summary>The package on the console: these chunks are installed and these stream in, in this order.</summary>
        internal static void Package(uint[] installedChunks, uint[] streamingChunks)
        {
            installed.Clear();
            installed.UnionWith(installedChunks);
            toInstall.Clear();
            toInstall.AddRange(streamingChunks);
            packageChunks = installedChunks.Length + streamingChunks.Length;
        }

        /// <summary>Installs the next chunk in the install order, on every 30th frame.</summary>
        internal static void InstallNext()
        {
            if (toInstall.Count == 0 || UnityEngine.Time.frameCount % 30 != 0) return;
            uint chunk = toInstall[0];
            toInstall.RemoveAt(0);
            installed.Add(chunk);
            if (OnChunkInstalled != null) OnChunkInstalled(chunk);
            if (OnProgressChanged != null) OnProgressChanged((uint)(100 * installed.Count / packageChunks));
            if (toInstall.Count == 0 && OnInstallCompleted != null) OnInstallCompleted();
        }

        internal static void Reset()
        {
            OnInstallCompleted = null;
            OnChunkInstalled = null;
            OnProgressChanged = null;
            installed.Clear();
            toInstall.Clear();
        }
    }
}
