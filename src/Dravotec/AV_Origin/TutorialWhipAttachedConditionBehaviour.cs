/*
 * Wraps a TutorialWhipAttachedCondition built from the rope swing controller once gameplay starts.
 * Before that Passes is false, and because reading consumes the flag, only one reader sees the
 * attachment.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Behaviour for whip attached Tutorial Condition
	/// </summary>
	public class TutorialWhipAttachedConditionBehaviour : Condition
	{
		private TutorialWhipAttachedCondition		_whipAttachedCondition;

		public override bool Passes
		{
			get { return _whipAttachedCondition != null && _whipAttachedCondition.Passes; }
		}

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState) 
			{
				_whipAttachedCondition = new TutorialWhipAttachedCondition(gameState.RopeSwingBehaviour.RopeSwingController);
			});
		}
	}
}
