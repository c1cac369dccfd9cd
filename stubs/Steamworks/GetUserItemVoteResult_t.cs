// Stand-in for Steamworks.NET GetUserItemVoteResult_t: the result of SteamUGC.GetUserItemVote.
namespace Steamworks
{
    public struct GetUserItemVoteResult_t
    {
        public EResult m_eResult;
    }
}
