using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represents a conversation between one or more characters
    /// </summary>
    public interface IConversation
    {
		/// <summary>
		/// Event raised when the conversation starts
		/// </summary>
		event ContextEventHandler<IConversation> OnConversationStartedEvent;

		/// <summary>
		/// Event raised when the conversation starts a new topic
		/// </summary>
		event ContextEventHandler<IConversation> OnConversationTopicChangedEvent;

		/// <summary>
		/// Event raised when the conversation has ended
		/// </summary>
		event ContextEventHandler<IConversation> OnConversationEndedEvent;

		/// <summary>
		/// Gets a boolean indicating if the conversation is still progress
		/// </summary>
		bool IsInProgress { get; }

		/// <summary>
		/// Gets a boolean indicating if the players input should be blocked
		/// </summary>
		bool BlocksInput { get; }

		/// <summary>
		/// Gets a boolean indicating if the conversation is a radio conversation
		/// </summary>
		bool IsRadioConversation { get; }

		/// <summary>
		/// Gets the current topic of the conversation
		/// </summary>
		ITopic CurrentTopic { get; }

		/// <summary>
		/// Gets a list of DialgoueActors that are participating in the conversation
		/// </summary>
		List<IDialogueActor> Actors { get; }

		/// <summary>
		/// Starts the conversation
		/// </summary>
		void Start();

		/// <summary>
		/// Stops the conversation
		/// </summary>
		void Stop();

		/// <summary>
		/// Updates the internal clock of the conversation
		/// </summary>
		void OnUpdate();
	}
}
