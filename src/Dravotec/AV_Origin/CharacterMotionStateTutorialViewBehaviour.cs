using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Behaviour to manage the character motion state tutorials
    /// </summary>
    public class CharacterMotionStateTutorialViewBehaviour : SpriteStringView
    {
		[Serializable]
		public class StateTutorial
		{
			/// <summary>
			/// Holds a full type name picked from ICharacterMotionState implementations. It is
			/// compared with GetType().FullName, so renaming or moving a state type breaks the
			/// match.
			/// </summary>
			[SerializeField, TypeDropdown(typeof(ICharacterMotionState))]
			private string _stateTypeName = null;
			[SerializeField]
			private TutorialSpriteStringContainer[] _tutorials = null;

			public string StateTypeName { get { return _stateTypeName; } }
			public TutorialSpriteStringContainer[] Tutorials { get { return _tutorials; } }
		}

        [SerializeField]
        private GameObject                      _rootObject = null;
		[SerializeField]
        [Header("Settings")]
		private StateTutorial[]					_stateTutorials = null;

        private CharacterMotionSystem           characterMotionSystem;
		private StateTutorial					currentActiveTutorial;

		private void Awake()
		{
		}

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState) 
			{
				characterMotionSystem = gameState.MainCharacterMotionSystem.CharacterMotionSystem;

				characterMotionSystem.OnStateActivatedEvent += OnStateActivatedEvent;
			});
		}

        private void OnDestroy()
        {
            if (characterMotionSystem != null)
            {
                characterMotionSystem.OnStateActivatedEvent -= OnStateActivatedEvent;
            }
        }

		/// <summary>
		/// Activate a state tutorial
		/// </summary>
		/// <param name="stateTutorial"></param>
		private void ActivateStateTutorial(StateTutorial stateTutorial)
		{
			SetView(stateTutorial.Tutorials, true);

			_rootObject.SetActive(true);

			currentActiveTutorial = stateTutorial;
		}

		/// <summary>
		/// Hide the currently active tutorial
		/// </summary>
		private void HideCurrentTutorial()
		{
			_rootObject.SetActive(false);

			currentActiveTutorial = null;
		}

		/// <summary>
		/// Function to recieve an event notifying of a state change
		/// </summary>
		/// <param name="state"></param>
		private void OnStateActivatedEvent(ICharacterMotionState state)
		{
			//The state type to get the tutorial for
			string stateType = state.GetType().FullName;
			StateTutorial newTutorial = null;

			//For each potential tutorial check if it matches
			for (int currentState = 0, count = _stateTutorials.Length; currentState < count; currentState++)
			{
				if (string.Equals(_stateTutorials[currentState].StateTypeName, stateType))
				{
					//State matches so check any requirements apply
					if (!ValidState(state))
					{
						continue;
					}

					//The state is valid so set it active
					newTutorial = _stateTutorials[currentState];
					break;
				}
			}

			//If there is a tutorial active hide it
			if (currentActiveTutorial != null) HideCurrentTutorial();

			if (newTutorial != null)
			{
				//We activate the tutorial as we have a new state
				ActivateStateTutorial(newTutorial);
			}
		}

		/// <summary>
		/// Function to ensure certain states meet certain criteria before displaying tutorial
		/// </summary>
		/// <param name="state">The state to check</param>
		/// <returns>If the state matches the criteria</returns>
		private bool ValidState(ICharacterMotionState state)
		{
			//Hanging requirements
			if (state.GetType() == typeof(HangCharacterMotionState))
			{
				return (state as HangCharacterMotionState).HangType == HangableBehaviour.EHangType.HangWithoutWall || (state as HangCharacterMotionState).HangType == HangableBehaviour.EHangType.HangWithWall;
			}

			//Ropepulling requirements
			if (state.GetType() == typeof(RopePullCharacterMotionState))
			{
				return (state as RopePullCharacterMotionState).Pullable != null && (state as RopePullCharacterMotionState).Pullable.CanPull;
			}

			//Otherwise return true
			return true;
		}
    }
}
