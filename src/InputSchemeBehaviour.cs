using UnityEngine;

/// <summary>
/// Represents a set of logic and values that define a category of input behaviour.
/// </summary>
public abstract class InputSchemeBehaviour : MonoBehaviour
{
	#region Abstract Values
	
	/// <summary>
	/// Each scheme supplies its own strategy for picking collision targets.
	/// </summary>
	public abstract ICollisionTargetSelectStrategy CollisionTargetSelector { get; }
	
	#endregion
}
