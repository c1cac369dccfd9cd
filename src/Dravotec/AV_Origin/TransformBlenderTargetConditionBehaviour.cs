using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition which passes if transform blender position is higher or smaller
	/// than choosen position.
	/// </summary>
	public class TransformBlenderTargetConditionBehaviour : Condition
	{
		[SerializeField]
		private TransformBlender _transformBlender;
		
		[SerializeField]
		private float _targetValue;
		
		[SerializeField]
		private bool _smallerThan;

		private TransformBlenderTargetCondition _condition;
		
		public override bool Passes {
			get {
				return _condition == null ? false : _condition.Passes;
			}
		}

		private void Awake()
		{
			// Built in Awake from the serialized values, so changing them in the inspector later
			// has no effect.
			_condition = new TransformBlenderTargetCondition(_transformBlender, _targetValue, _smallerThan);
		}	
	}
}
