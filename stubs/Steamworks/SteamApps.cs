// Stand-in for Steamworks.NET SteamApps: the game language is the one the stand-in client was started with.
namespace Steamworks
{
    public static class SteamApps
    {
        internal static string language;

        public static string GetCurrentGameLanguage()
        {
            SteamAPI.RequireClient();
            return language;
        }
    }
}
