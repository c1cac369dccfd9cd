/*
 * A command that teleports a named AI character to TargetLocation's position and rotation, using
 * this object's transform when no target is set. The character is resolved when gameplay starts,
 * and DoExecute does nothing before then. In the editor the target is drawn as a small yellow
 * sphere with a short line along its forward axis.
 */
using UnityEngine;
using Dravotec.AV_Origin;

namespace Dravotec.AV_Origin {
	public class TeleportAICharacterCommandBehaviour : CommandBehaviour {
        [SerializeField]
        private string _characterName;

        [SerializeField]
		private Transform _targetLocation;

		public Transform TargetLocation
		{
			get
			{
                return _targetLocation == null ? transform : _targetLocation;
			}
		}

        private ICharacter _character = null;

		private void Awake() {
		}

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState) {
                _character = gameState.GetAICharacter(_characterName).Controller.Character;
			}, GameStartPriorities.lateInteractablesPriority);
        }

		protected override void DoExecute()
		{
			if(_character != null)
			{
				_character.TeleportTo(TargetLocation.position, TargetLocation.rotation);
			}
		}

		private void OnDrawGizmos()
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawSphere(TargetLocation.position, 0.05f);
			Gizmos.DrawLine(TargetLocation.position, TargetLocation.position + TargetLocation.forward * 0.25f);
		}
	}
}
