/*
 * Builds a PullablePulledCondition from the serialized pullable in Start and forwards its result.
 * Before Start runs, Passes is false.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition about whether player is pulling item.
	/// </summary>
	public class PullablePulledConditionBehaviour : Condition
	{
		[SerializeField]
		private PullableBehaviour _pullable;
		
		private PullablePulledCondition _condition;

		public override bool Passes { get { return _condition == null ? false : _condition.Passes; } }

		private void Awake()
		{
		}

		private void Start()
		{
			_condition = new PullablePulledCondition(_pullable.Pullable);
		}
	}
}
