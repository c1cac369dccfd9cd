/*
 * Passes while a referenced component is enabled and its GameObject is active in the hierarchy.
 */
using System;

using UnityEngine;

public class ComponentActiveCondition : Condition
{
    public Behaviour component;

    public override bool Passes
    {
        get
        {
            // A component on an object whose parent is inactive fails even if the object itself is
            // active.
            return component.gameObject.activeInHierarchy && component.enabled;
        }
    }

    protected void Awake()
    {
        if (component == null)
            throw new ArgumentNullException("component");
    }
}
