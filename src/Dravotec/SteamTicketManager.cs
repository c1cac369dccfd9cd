/*
 * Requests Steam auth-session tickets and reports Steam's asynchronous result for each.
 * RequestTicket returns the ticket at once and remembers it by its handle. When Steam's response
 * callback arrives, the handle is looked up and removed, and requestTicketResponseEvent is raised
 * with the ticket and result. Dispose unregisters the callback, after which pending tickets get no
 * response event.
 */
using System;

using System.Collections.Generic;


using Steamworks;

using UnityEngine;




namespace Dravotec{
	public class SteamRequestTicketResponseEventArgs : EventArgs {
		
		public SteamRequestTicketResponseEventArgs(SteamTicket ticket, EResult result){
			Ticket = ticket;
			Result = result;
		}
		
		public SteamTicket Ticket{ get; private set; }
		public EResult Result{ get; private set; }
	}
	
	public class SteamTicketManager : IDisposable {
		
		protected Callback<GetAuthSessionTicketResponse_t> getAuthSessionTicketResponse;
		
		private Dictionary<HAuthTicket, SteamTicket> ticketHandles = new Dictionary<HAuthTicket, SteamTicket>();
		
		public SteamTicketManager() {
			getAuthSessionTicketResponse = Callback<GetAuthSessionTicketResponse_t>.Create(OnGetAuthSessionTicketResponse);
		}
		
		public event EventHandler<SteamRequestTicketResponseEventArgs> requestTicketResponseEvent;
		
		public void Dispose(){
			getAuthSessionTicketResponse.Unregister();
		}
		
		/// <summary>
		/// Allocates a buffer of length bytes for Steam to fill, and ticketSize is how many bytes
		/// it used. With the default of 256, only the first ticketSize bytes are the ticket. A zero
		/// handle means Steam issued nothing, so null is returned and nothing is tracked.
		/// </summary>
		public SteamTicket RequestTicket(int length = 256){
			if(length <= 0){
				throw new ArgumentOutOfRangeException("length", "length must be bigger than 0");
			}
			uint ticketSize;
			byte[] ticketBlob = new byte[length];
			HAuthTicket token = SteamUser.GetAuthSessionTicket(ticketBlob, length, out ticketSize);
			if(token.m_HAuthTicket == 0){
				return null;
			}
			SteamTicket ticket = new SteamTicket(ticketBlob, (int)ticketSize);
			ticketHandles.Add(token, ticket);
			return ticket;
		}
		
		private void OnGetAuthSessionTicketResponse(GetAuthSessionTicketResponse_t response){
			SteamTicket ticket;
			if(ticketHandles.TryGetValue(response.m_hAuthTicket, out ticket)){
				// Removing the entry keeps the table from growing and lets each handle raise the
				// event only once.
				ticketHandles.Remove(response.m_hAuthTicket);
				EventHelper.RaiseEvent(this, requestTicketResponseEvent, new SteamRequestTicketResponseEventArgs(ticket, response.m_eResult));
			}else{
				Debug.LogWarning("[SteamAuthentication] GetAuthSessionTicket Response: AuthTicket handle not found!");
			}
		}
	}
}
