using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition which blocks game state if condition in key has wrong value. Basicaly it passes
	/// if key has some value and fails if key has not this value.
	/// </summary>
	public class TriggerKeyValueCondition : Condition
	{
		[SerializeField]
		private string _triggerKey;

		[SerializeField]
		private bool _value = true;
		
		private TriggerSystem _triggerSystem;

		/// <summary>
		/// With _value set to false, the condition passes while the key is unset. Before gameplay
		/// starts it fails regardless of _value.
		/// </summary>
		public override bool Passes { get { return _triggerSystem == null ? false :_triggerSystem.IsKeySet(_triggerKey) == _value; } }

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent((gameState) => {
				_triggerSystem = gameState.TriggerSystem;
			});
		}
	}
}
