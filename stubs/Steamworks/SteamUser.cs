// Stand-in for Steamworks.NET SteamUser: while the stand-in client runs, an auth session ticket is a new handle and a
// ticket of random bytes written to the caller's buffer; GetAuthSessionTicketResponse_t follows on the next
// SteamAPI.RunCallbacks. A buffer too small for the ticket gets none (the invalid handle 0 and a size of 0).
using System;

namespace Steamworks
{
    public static class SteamUser
    {
        const int ticketSize = 234;
        static readonly Random random = new Random();

        public static HAuthTicket GetAuthSessionTicket(byte[] pTicket, int cbMaxTicket, out uint pcbTicket)
        {
            SteamAPI.RequireClient();
            pcbTicket = 0;
            if (cbMaxTicket < ticketSize) return new HAuthTicket();
            byte[] ticket = new byte[ticketSize];
            random.NextBytes(ticket);
            Array.Copy(ticket, pTicket, ticketSize);
            pcbTicket = ticketSize;
            HAuthTicket handle = new HAuthTicket { m_HAuthTicket = (uint)SteamAPI.NextHandle() };
            SteamAPI.Post(new GetAuthSessionTicketResponse_t { m_hAuthTicket = handle, m_eResult = EResult.k_EResultOK });
            return handle;
        }
    }
}
