// Stand-in for Steamworks.NET SteamUtils: the app id is the one the stand-in client was started with.
namespace Steamworks
{
    public static class SteamUtils
    {
        internal static AppId_t appId;

        public static AppId_t GetAppID()
        {
            SteamAPI.RequireClient();
            return appId;
        }
    }
}
