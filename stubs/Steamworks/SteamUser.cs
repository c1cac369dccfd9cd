// Stand-in for Steamworks.NET SteamUser: plain; there is no Steam back end to sign a ticket, so no ticket is given
// (the invalid handle 0 and a size of 0).
namespace Steamworks
{
    public static class SteamUser
    {
        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            SteamAPI.RequireClient();
            pcbTicket = 0;
            return new HAuthTicket();
        }
    }
}
