/*
 * A command that replaces a named AI character's action list. When gameplay starts, it looks up
 * the character in GameState by _characterName and builds ICharacterAction objects from the
 * behaviours under _actionsParent. DoExecute passes them to the controller's SetActions,
 * restarting at index 0, and does nothing before gameplay has started.
 */
using UnityEngine;
using Dravotec.AV_Origin;

namespace Dravotec.AV_Origin {
	public class SetAICharacterActionsCommandBehaviour : CommandBehaviour {
	
		[SerializeField]
		private string _characterName;

		[SerializeField]
		private GameObject _actionsParent;

		private GameState _gameState = null;
		private AICharacter _character = null;
		private ICharacterAction[] _actions = null;

		private void Awake()
		{
		}

		protected override void Start()
		{
			base.Start();

			GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState) {
				_gameState = gameState;
				_character = _gameState.GetAICharacter(_characterName);
				var actionsBehaviours = _actionsParent.GetComponentsInChildren<CharacterActionBehaviour>();
				_actions = new ICharacterAction[actionsBehaviours.Length];
				for (int i = 0; i < _actions.Length; i++)
				{
					_actions[i] = actionsBehaviours[i].GetCharacterAction(_character);
				}
			}, GameStartPriorities.lateInteractablesPriority);
		}

		protected override void DoExecute()
		{
			if(_gameState != null)
			{
				// The same action instances are handed over on every execution.
				_character.Controller.SetActions(_actions);
			}
		}
	}
}
