/// <summary>
/// The node a path search is heading for.
/// </summary>
public class PathfinderGoal<T> where T : INode
{
    public PathfinderGoal(T goal)
    {
        Goal = goal;
    }

    public T Goal { get; private set; }
}
