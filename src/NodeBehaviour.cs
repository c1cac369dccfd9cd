/*
 * Same node contract as Node, but as a MonoBehaviour so nodes can live on scene objects; the
 * parent is stored as INode and F is G + H.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class NodeBehaviour : MonoBehaviour, INode
{
    protected INode parent;

    public T GetParent<T>() where T : INode
    {
        // Throws InvalidCastException if the stored parent is not a T.
        return (T)parent;
    }

    public void SetParent<T>(T node) where T : INode
    {
        parent = node;
    }

    public float F
    {
        get
        {
            return G + H;
        }
    }

    public abstract void CalculateFGH<T>(PathfinderGoal<T> goal) where T : INode;
    public abstract float G
    {
        get;
        protected set;
    }

    public abstract float H
    {
        get;
        protected set;
    }

    public abstract bool IsNodeEnabled();
    public abstract List<INode> GetConnectedNodes();
}
