// The stand-in's Steam client, for tests: while it runs, SteamAPI.Init succeeds, and the user's stats, achievements and
// Steam Cloud files are kept in memory. Without it the game runs as on a machine where Steam is not running.
using Steamworks;

namespace StandIn
{
    public static class SteamClient
    {
        /// <summary>Starts a client for the app, with the given game language (a Steam language name such as "english"), and no stats, achievements or files yet.</summary>
        public static void Start(uint appId, string language)
        {
            SteamAPI.StopClient();
            SteamAPI.clientRunning = true;
            SteamUtils.appId = new AppId_t(appId);
            SteamApps.language = language;
        }

        /// <summary>The client quits: Steam calls throw until it is started again, and its data is gone.</summary>
        public static void Stop() { SteamAPI.StopClient(); }
    }
}
