/*
 * Passes while a conversation is in progress on the game state's conversation controller, which is
 * captured when gameplay starts. Before that, Passes returns false.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition which passes if player is in conversation.
	/// </summary>
	public class IsInConversationConditionBehaviour : Condition
	{
		private IConversationController _conversationController;

		public override bool Passes { get { return _conversationController != null && _conversationController.ConversationInProgress; } }

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent((gameState) => {
				_conversationController = gameState.ConversationController;
			});
		}
	}
}
