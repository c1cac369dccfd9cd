// Stand-in for Steamworks.NET GetUserItemVoteResult_t: the result of SteamUGC.GetUserItemVote.
namespace Steamworks
{
    public struct GetUserItemVoteResult_t
    {
        public PublishedFileId_t m_nPublishedFileId;
        public EResult m_eResult;
        public bool m_bVotedUp;
        public bool m_bVotedDown;
    }
}
