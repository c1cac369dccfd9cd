// Stand-in for Steamworks.NET SteamRemoteStorage: the user's Steam Cloud files, kept in memory while the stand-in client
// runs. A forgotten file stays readable but is no longer persisted to the cloud.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamRemoteStorage
    {
        static readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        static readonly HashSet<string> forgotten = new HashSet<string>();

        public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
        {
            SteamAPI.RequireClient();
            if (cubData < 0 || cubData > pvData.Length) return false;
            byte[] data = new byte[cubData];
            Buffer.BlockCopy(pvData, 0, data, 0, cubData);
            files[pchFile] = data;
            forgotten.Remove(pchFile);
            return true;
        }

        /// <summary>Copies at most cubDataToRead bytes of the file into pvData and returns how many it copied.</summary>
        public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
        {
            SteamAPI.RequireClient();
            byte[] data;
            if (!files.TryGetValue(pchFile, out data)) return 0;
            int count = Math.Min(data.Length, Math.Min(cubDataToRead, pvData.Length));
            Buffer.BlockCopy(data, 0, pvData, 0, count);
            return count;
        }

        public static bool FileExists(string pchFile)
        {
            SteamAPI.RequireClient();
            return files.ContainsKey(pchFile);
        }

        public static bool FileDelete(string pchFile)
        {
            SteamAPI.RequireClient();
            forgotten.Remove(pchFile);
            return files.Remove(pchFile);
        }

        public static bool FileForget(string pchFile)
        {
            SteamAPI.RequireClient();
            return files.ContainsKey(pchFile) && forgotten.Add(pchFile);
        }

        public static bool FilePersisted(string pchFile)
        {
            SteamAPI.RequireClient();
            return files.ContainsKey(pchFile) && !forgotten.Contains(pchFile);
        }

        public static int GetFileSize(string pchFile)
        {
            SteamAPI.RequireClient();
            byte[] data;
            return files.TryGetValue(pchFile, out data) ? data.Length : 0;
        }

        internal static void Forget()
        {
            files.Clear();
            forgotten.Clear();
        }
    }
}
