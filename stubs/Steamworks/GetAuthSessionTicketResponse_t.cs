// Stand-in for Steamworks.NET GetAuthSessionTicketResponse_t: the answer to SteamUser.GetAuthSessionTicket.
namespace Steamworks
{
    public struct GetAuthSessionTicketResponse_t
    {
        public HAuthTicket m_hAuthTicket;
        public EResult m_eResult;
    }
}
