/// <summary>
/// The goal of a path search; each node measures its heuristic H against it in CalculateFGH.
/// </summary>
public class PathfinderGoal<T> where T : INode
{
}
