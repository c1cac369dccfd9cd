// Stand-in for Steamworks.NET UserStatsStored_t: the answer to SteamUserStats.StoreStats.
namespace Steamworks
{
    public struct UserStatsStored_t
    {
        public EResult m_eResult;
    }
}
