using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Controls a convesation between two or more characters 
    /// </summary>
    public interface IConversationController : IDisposable
    {
		/// <summary>
		/// Event that is called when a conversation has started
		/// </summary>
		event ContextEventHandler<IConversation> OnConversationStartedEvent;

		/// <summary>
		/// Event that is called when a conversation has ended
		/// </summary>
		event ContextEventHandler<IConversation> OnConversationEndedEvent;

		/// <summary>
		/// Gets a boolean indiacting whether a conversation is in progress
		/// </summary>
		bool ConversationInProgress { get; }

		/// <summary>
		/// Gets a reference to the Conversation
		/// </summary>
		IConversation Conversation { get; }

		/// <summary>
		/// Starts a conversation
		/// </summary>
		void StartConversation(IConversation conversation);

		/// <summary>
		/// Stops a conversation
		/// </summary>
		void StopConversation();

		/// <summary>
		/// Method that is called each Update of the script
		/// </summary>
		void OnUpdate();
	}
}
