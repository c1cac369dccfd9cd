// Stand-in for Steamworks.NET SetUserItemVoteResult_t: the result of SteamUGC.SetUserItemVote.
namespace Steamworks
{
    public struct SetUserItemVoteResult_t
    {
        public EResult m_eResult;
    }
}
