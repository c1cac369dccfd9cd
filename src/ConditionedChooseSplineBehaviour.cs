using UnityEngine;

/// <summary>
/// Picks one of two splines on every read: the passing one only when all conditions pass, so an
/// empty condition list passes.
/// </summary>
public class ConditionedChooseSplineBehaviour : ISplineBehaviour {
	[SerializeField]
	private Condition[] _condtions;
	[SerializeField]
	private ISplineBehaviour _passesSpline;
	[SerializeField]
	private ISplineBehaviour _failsSpline;
	
	public override ISpline ISpline
	{
		get
		{
			for(int index = 0; index < _condtions.Length; index++)
			{
				if(!_condtions[index].Passes)
				{
					return _failsSpline.ISpline;
				}
			}
			return _passesSpline.ISpline;
		}
	}

	void Awake()
	{
	}
}
