/*
 * A command that mounts a resolved character on the assigned AIMount, passing false. The character
 * is picked when gameplay starts. The name "ADAM" selects the main character's mountable
 * character, and any other name looks up an AI character in GameState.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
	public class SetAICharacterMountedCommandBehaviour : CommandBehaviour {
	
		[SerializeField]
		private string _characterName;

		[SerializeField]
		private AIMount _mount;

		private IMountableCharacter _character = null;

		private void Awake() {
		}

		protected override void Start()
		{
			base.Start();

			GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState) {
				if(_characterName == "ADAM")
				{
					_character = gameState.MainCharacterMountableCharacter;
				}
				else
				{
					_character = gameState.GetAICharacter(_characterName);
				}
			}, GameStartPriorities.lateInteractablesPriority);
		}

		protected override void DoExecute()
		{
			if(_character != null)
			{
				_mount.Mount(_character, false);
			}
		}
	}
}
