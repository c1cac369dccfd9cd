using UnityEngine;
using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represents a single topic a ClueActor can talk about
    /// </summary>
    public interface ITopic
    {
		/// <summary>
		/// Event that is raised when the a <see cref="ITopic">Topic</see> has started
		/// </summary>
		event ContextEventHandler<ITopic> OnTopicStartedEvent;

		/// <summary>
		/// Event that is raised when a <see cref="ITopic">Topic</see> has finished
		/// </summary>
		event ContextEventHandler<ITopic> OnTopicEndedEvent;

		/// <summary>
		/// Event raised when a topic needs to be switched
		/// </summary>
		event EventHandler<ChangeTopicEventArgs> OnChangeTopicEvent;

		/// <summary>
		/// Gets the <see cref="IDialogueActor">actor</see> that will be performing the speace and move actions associated with the topic
		/// </summary>
		IDialogueActor Actor { get; }

		/// <summary>
		/// Gets if the topic has been started or not
		/// </summary>
		bool IsStarted { get; }

		/// <summary>
		/// Gets if the topic is being currently being spoken or not
		/// </summary>
		bool IsPlaying { get; }

		/// <summary>
		/// Gets the localized text of the spoken line
		/// </summary>
		IString Line { get; }

		/// <summary>
		/// Gets the key that can be uses to lookup this topic's text
		/// </summary>
		string Key { get; }

		/// <summary>
		/// Gets the time the current topic has been active
		/// </summary>
		float CurrentTopicTime { get; }

		/// <summary>
		/// Tells the topic it should start
		/// </summary>
		void Start();

		/// <summary>
		/// Tells the topic it should stop
		/// </summary>
		void Stop();

		/// <summary>
		/// Tells the topic it should skip to the end
		/// </summary>
		void Skip();

		/// <summary>
		/// Tells the topic to update
		/// </summary>
		void OnUpdate();
	}
}
