/*
 * Holds an auth-session ticket buffer together with the count of bytes Steam filled in it. The
 * ticket counts as valid only when that count is positive.
 */
namespace Dravotec{
	public class SteamTicket{
		
		public SteamTicket(byte[] ticketBlob, int ticketSize){
			TicketSize = ticketSize;
			TicketBlob = ticketBlob;
		}
		
		public int TicketSize{ get; private set; }
		public byte[] TicketBlob{ get; private set; }
		
		public bool IsValid{ 
			get{
				return TicketSize > 0;
			}
		}
	}
}
