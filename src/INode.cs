using System.Collections.Generic;

/// <summary>
/// A node of a path search: F = G + H, a parent to walk back along and the nodes it connects to.
/// </summary>
public interface INode
{
    T GetParent<T>() where T : INode;
    void SetParent<T>(T node) where T : INode;

    float F { get; }
    float G { get; }
    float H { get; }

    void CalculateFGH<T>(PathfinderGoal<T> goal) where T : INode;
    bool IsNodeEnabled();
    List<INode> GetConnectedNodes();
}
