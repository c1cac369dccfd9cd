/*
 * Watches a set of pillars, and whenever any pillar reports an ignite-state change, it checks
 * whether the room is solved. Solving needs every condition to pass and every pillar to be both
 * ignited and caged down. Each completed command is then executed. The check runs on every event,
 * so the commands execute again on later events while that state still holds.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class ThroneRoomOilIgniteBehaviour : MonoBehaviour
	{
		[SerializeField]
		private ThroneRoomOilIgnitePillarBehaviour[] _pillars;

		[Header("Conditions/Commands")]
		[SerializeField]
		private Condition[] _condtions;
		[SerializeField]
		private CommandBehaviour[] _completedCommands;

		public bool PassesConditions
		{
			get
			{
				// With no conditions configured, this returns true.
				for (int i = 0; i < _condtions.Length; i++) {
					if (!_condtions[i].Passes)
					{
						return false;
					}
				}
                return true;
			}
		}

		// Use this for initialization
		void Start ()
		{
			for (int i = 0; i < _pillars.Length; i++)
			{
                _pillars[i].OnIgniteStateChangedEvent += HandleIgniteStateChangedEvent;
			}
		}
		void OnDestroy ()
		{
			for (int i = 0; i < _pillars.Length; i++)
			{
				_pillars[i].OnIgniteStateChangedEvent -= HandleIgniteStateChangedEvent;
			}
		}

		private void CheckCompleted ()
		{
			for (int i = 0; i < _pillars.Length; i++)
			{
				if (!_pillars[i].IsIgnited || !_pillars[i].IsDown)
				{
					return;	// We're not done yet
				}
			}
			for (int i = 0; i < _completedCommands.Length; i++)
			{
				_completedCommands[i].Execute ();
			}
		}

		/// <summary>
		/// Checks on ignite changes, and when a cage is lowered over a pillar that is already lit.
		/// </summary>
		private void HandleIgniteStateChangedEvent (ThroneRoomOilIgnitePillarBehaviour pillar)
		{
			if (PassesConditions)
			{
				CheckCompleted ();
			}
		}
	}
}
