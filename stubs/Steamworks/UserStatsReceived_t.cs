// Stand-in for Steamworks.NET UserStatsReceived_t: the answer to SteamUserStats.RequestCurrentStats.
namespace Steamworks
{
    public struct UserStatsReceived_t
    {
        public EResult m_eResult;
    }
}
