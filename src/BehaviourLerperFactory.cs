/*
 * Picks an IBehaviourLerper that blends one component's settings toward another's and writes the
 * result into a third. The Behaviour overload checks that all three share one runtime type, then
 * matches that type exactly against five supported component types. Any other type logs a warning
 * and gets a lerper whose Lerp has no effect.
 */
using System;
using Colorful;
using ScionEngine;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Camera = UnityEngine.Camera;

public static class BehaviourLerperFactory
{
    public static IBehaviourLerper CreateBehaviourLerper(GameObject from, GameObject to, GameObject target)
    {
        return new CompositeBehaviourLerper();
    }

    public static IBehaviourLerper CreateBehaviourLerper(Behaviour from, Behaviour to, Behaviour target)
    {
        // GetType compares exact runtime types, so a subclass of a supported type fails every
        // match below; a null argument throws NullReferenceException here.
        if (from.GetType() != to.GetType())
        {
            throw new ArgumentException("[BehaviourLerperFactory] All behaviours must be of the same type.");
        }

        if (from.GetType() != target.GetType())
        {
            throw new ArgumentException("[BehaviourLerperFactory] All behaviours must be of the same type.");
        }

        var behaviourType = from.GetType();

        if (behaviourType == typeof(Light))
        {
            return new LightBehaviourLerper(from as Light, to as Light, target as Light);
        }

        if (behaviourType == typeof(LookupFilter))
        {
            return new CCLookupFilterBehaviourLerper(from as LookupFilter, to as LookupFilter, target as LookupFilter);
        }

        if (behaviourType == typeof(DepthOfField))
        {
            return new DepthOfFieldBehaviourLerper(from as DepthOfField, to as DepthOfField, target as DepthOfField);
        }

        if (behaviourType == typeof(Camera))
        {
            return new CameraBehaviourLerper(from as Camera, to as Camera, target as Camera);
        }

        if (behaviourType == typeof(ScionPostProcess))
        {
            return new ScionPostProcessLerper(from as ScionPostProcess, to as ScionPostProcess, target as ScionPostProcess);
        }

        // Returning a no-op lerper instead of null lets callers call Lerp on every result without
        // a check.
        Debug.LogWarning("[BehaviourLerperFactory] The behaviour of type " + behaviourType + " is not supported");
        return new DoNothingBehaviourLerper();
    }
}
