/*
 * Exposes a Condition component over the tutorial IDs set in the inspector. Awake rejects an empty
 * list. Start subscribes to the gameplay-started event at the tutorials priority, and that handler
 * wraps each ID in a TutorialCompletedCondition bound to the game state's tutorial system. Passes
 * then ANDs those conditions.
 */
namespace Dravotec.Skyworld {
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Passes when every listed tutorial is completed; before gameplay starts, which builds the
	/// conditions, it passes.
	/// </summary>
	public class TutorialsCompletedConditionBehaviour : Condition {
		public List<string> tutorialIds;
		private List<TutorialCompletedCondition> tutorialCompletedConditions = new List<TutorialCompletedCondition>();

		public override bool Passes {
			get {
				for(int i = 0; i < this.tutorialCompletedConditions.Count; ++i) {
					if(!this.tutorialCompletedConditions[i].Passes) {
						return false;
					}
				}
				return true;
			}
		}

		void Awake () {
			if(this.tutorialIds.Count == 0) {
				throw new ArgumentOutOfRangeException("TutorialIDs should atleast contain 1 tutorial ID");
			}
		}

		void Start () {
			Dravotec.AV_Origin.GameBehaviour.SubscribeGameplayStartedEvent(delegate(Dravotec.AV_Origin.GameState gameState) {
				// Each gameplay-started call appends one condition per ID, in the order of
				// tutorialIds.
				for(int i = 0; i < this.tutorialIds.Count; ++i) {
					this.tutorialCompletedConditions.Add(new TutorialCompletedCondition(gameState.TutorialController.TutorialSystem, this.tutorialIds[i]));
				}
			}, Dravotec.AV_Origin.GameStartPriorities.tutorialsPriority);
		}
	}
}
