/// <summary>
/// A condition whose Passes is false on every read, whatever the game state.
/// </summary>
public class UnpassableConditionBehaviour : Condition
{
	public override bool Passes {
		get {
			return false;
		}
	}
}
