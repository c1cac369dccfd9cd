// Stand-in for Steamworks.NET UserAchievementStored_t: posted by SteamUserStats.StoreStats for an achievement it stored.
namespace Steamworks
{
    public struct UserAchievementStored_t
    {
        public string m_rgchAchievementName;
    }
}
