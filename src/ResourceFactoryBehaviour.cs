/*
 * Lets a scene component supply an IResourceFactory chosen by each subclass.
 */
using UnityEngine;

public abstract class ResourceFactoryBehaviour : MonoBehaviour
{
    public abstract IResourceFactory ResourceFactory { get; }
}
