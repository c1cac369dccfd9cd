// Stand-in for Steamworks.NET SteamUserStats: the user's stats and achievements, kept in memory while the stand-in client
// runs. As on Steam they can be read, set and stored only once RequestCurrentStats is answered (its UserStatsReceived_t
// callback has run). Every name is a known stat or achievement; a stat keeps the type it was first set with.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly Dictionary<string, object> stats = new Dictionary<string, object>();
        static readonly HashSet<string> achieved = new HashSet<string>();
        static readonly List<string> unstored = new List<string>();
        static bool received;

        public static bool RequestCurrentStats()
        {
            SteamAPI.RequireClient();
            SteamAPI.Queue(() =>
            {
                received = true;
                SteamAPI.Dispatch(new UserStatsReceived_t { m_eResult = EResult.k_EResultOK });
            });
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            SteamAPI.RequireClient();
            pbAchieved = received && achieved.Contains(pchName);
            return received;
        }

        public static bool SetAchievement(string pchName)
        {
            SteamAPI.RequireClient();
            if (!received) return false;
            if (achieved.Add(pchName)) unstored.Add(pchName);
            return true;
        }

        public static bool GetStat(string pchName, out int pData) { return Get(pchName, out pData); }

        public static bool GetStat(string pchName, out float pData) { return Get(pchName, out pData); }

        public static bool SetStat(string pchName, int nData) { return Set(pchName, nData); }

        public static bool SetStat(string pchName, float fData) { return Set(pchName, fData); }

        /// <summary>Sends the changes: UserStatsStored_t, and UserAchievementStored_t for each achievement set since the last store.</summary>
        public static bool StoreStats()
        {
            SteamAPI.RequireClient();
            if (!received) return false;
            SteamAPI.Post(new UserStatsStored_t { m_eResult = EResult.k_EResultOK });
            foreach (string name in unstored) SteamAPI.Post(new UserAchievementStored_t { m_rgchAchievementName = name });
            unstored.Clear();
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            SteamAPI.RequireClient();
            if (!received) return false;
            stats.Clear();
            if (bAchievementsToo)
            {
                achieved.Clear();
                unstored.Clear();
            }
            return StoreStats();
        }

        static bool Get<T>(string name, out T data)
        {
            SteamAPI.RequireClient();
            data = default(T);
            object value;
            if (!received) return false;
            if (!stats.TryGetValue(name, out value)) return true;
            if (!(value is T)) return false;
            data = (T)value;
            return true;
        }

        static bool Set<T>(string name, T data)
        {
            SteamAPI.RequireClient();
            object value;
            if (!received || (stats.TryGetValue(name, out value) && !(value is T))) return false;
            stats[name] = data;
            return true;
        }

        internal static void Forget()
        {
            stats.Clear();
            achieved.Clear();
            unstored.Clear();
            received = false;
        }
    }
}
