/*
 * Exposes an IgnitableCondition built in Awake from the serialized ignitable. Passes is false
 * until that condition exists, then forwards its result.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition which handle igniting.
	/// </summary>
	public class IgnitableConditionBehaviour : Condition
	{
		[SerializeField] private IgnitableBehaviour _ignitable;
		
		private IgnitableCondition _condition;

		public override bool Passes { get { return _condition == null ? false : _condition.Passes; } }

		private void Awake()
		{
			_condition = new IgnitableCondition(_ignitable);
		}
	}
}
