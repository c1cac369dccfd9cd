using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represents an actor able to act out a <see cref="ITopic">Topic</see>
    /// </summary>
    public interface IDialogueActor
    {
		/// <summary>
		/// Event that is called when a SayLine has been completed/skipped. 
		/// </summary>
		event ContextEventHandler<IDialogueActor> OnSayLineCompletedEvent;

		/// <summary>
		/// Event that is called when the actor is about to enter a conversation that takes place in a cutscene. 
		/// </summary>
		event ContextEventHandler<IDialogueActor> OnActorEnteringCutsceneConversationEvent;

		/// <summary>
		/// Event that is called when the actor has entered a cutscene/conversation. 
		/// </summary>
		event ContextEventHandler<IDialogueActor> OnActorEnterCutseneConversationEvent;

		/// <summary>
		/// Event that is called when the actor has exited a cutscene/conversation. 
		/// </summary>
		event ContextEventHandler<IDialogueActor> OnActorExitCutsceneConversationEvent;

		/// <summary>
		/// Event that is called when the actor started a topic. 
		/// </summary>
		event ContextEventHandler<IDialogueActor> OnActorTopicStarted;

		/// <summary>
		/// Event that is called when the actor ended his topc. 
		/// </summary>
		event ContextEventHandler<IDialogueActor> OnActorTopicEnded;

		/// <summary>
		/// Gets the key to use to lookup the name of this actor
		/// </summary>
		string NameKey { get; }

		/// <summary>
		/// Gets the name of the Actor.
		/// </summary>
		IString Name { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Dravotec.AV_Origin.IDialogueActor"/> is executing topic.
		/// </summary>
		bool IsExecutingTopic { get; }

		/// <summary>
		/// Gets the current topic time.
		/// </summary>
		float CurrentTopicTime { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Dravotec.AV_Origin.IDialogueActor"/> is in conversation.
		/// </summary>
		/// <value><c>true</c> if is in conversation; otherwise, <c>false</c>.</value>
		bool IsInConversation { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Dravotec.AV_Origin.IDialogueActor"/> is in cutscene conversation.
		/// </summary>
		/// <value><c>true</c> if is in cutscene conversation; otherwise, <c>false</c>.</value>
		bool IsInCutsceneConversation { get; }

		/// <summary>
		/// Gets a boolean indicating whether he can be viewed/seen.
		/// </summary>
		bool CanBeLookedAt { get; }

		/// <summary>
		/// Gets a position to look at for an actor during a conversation
		/// </summary>
		ILookTarget LookTarget { get; }

		/// <summary>
		/// Starts executing a topic
		/// </summary>
		void StartTopic();

		/// <summary>
		/// Stops executing a topic
		/// </summary>
		void StopTopic();

		/// <summary>
		/// Starts speaking a line
		/// </summary>
		/// <param name="audioResource">the resource containing the line's audio</param>
		void SayLine(AudioTopicResource audioResource);

		/// <summary>
		/// Stops a SayLine event.
		/// </summary>
		void StopSayLine();

		/// <summary>
		/// Makes the actor enter the conversation, he should turn to face the player.
		/// </summary>
		void EnterConversation();

		/// <summary>
		/// Makes the actor exit the conversation and return to doing what it was doing.
		/// </summary>
		void ExitConversation();

		/// <summary>
		/// Makes the actor enter the cutscene conversation and move to the target location.
		/// </summary>
		/// <param name="targetLocation">Target location.</param>
		void EnterCutsceneConversation(Transform targetLocation);

		/// <summary>
		/// Makes the actor exit the conversation and return to doing what it was doing in the original location
		/// </summary>
		/// <param name="teleportBack">If false the actor will exist the cutscene to his original lcoation. If true he wil be moved back there immediately.</param>
		void ExitConversation(bool teleportBack);
	}
}
