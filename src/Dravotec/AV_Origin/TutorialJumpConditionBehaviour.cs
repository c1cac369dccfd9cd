/*
 * Exposes a TutorialJumpCondition as a Condition component. Passes stays false until gameplay
 * starts and the condition is built, and each read consumes a pending jump.
 */
namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Behaviour for Jump Tutorial Condition
	/// </summary>
	public class TutorialJumpConditionBehaviour : Condition
	{
		private TutorialJumpCondition		_tutorialJumpCondition;

		public override bool Passes
		{
			get { return _tutorialJumpCondition != null && _tutorialJumpCondition.Passes; }
		}

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState) 
			{
				_tutorialJumpCondition = new TutorialJumpCondition(gameState.MainCharacterMotionSystem);
			});
		}
	}
}
