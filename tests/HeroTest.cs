using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;

/// <summary>The level's hero, with the part of its animator controller asset that the stand-in Animator does not run: the states its transitions enter and the clips' events.</summary>
public abstract class HeroTest : GameStart
{
    /// <summary>Plays a state of the hero's animator controller at a normalized time, as its transitions would, and runs a few frames.</summary>
    protected static void Animate(string state, float normalizedTime = 0f, int layer = 0)
    {
        Animate(Hero.transform, state, normalizedTime, layer);
    }

    /// <summary>The same for another character's animator controller, such as an NPC's.</summary>
    protected static void Animate(Component character, string state, float normalizedTime = 0f, int layer = 0)
    {
        character.GetComponent<Animator>().Play(Animator.StringToHash(state), layer, normalizedTime);
        Host.Step(10);
    }

    /// <summary>An animation trigger mount of the given type on the object, the hero standing at the spot, with its commands and triggered commands as a scene sets them.</summary>
    protected static void Mount(GameObject host, GameObject spot, InteractableAnimationTriggerBehaviour.MountAnimationType type, List<CommandBehaviour> commands, params CommandBehaviour[] triggered)
    {
        InteractableAnimationTriggerBehaviour mount = host.AddComponent<InteractableAnimationTriggerBehaviour>();
        Serialized(mount, "_interactableTransform", host.transform);
        Serialized(mount, "_interactionCharacterTransform", spot.transform);
        Serialized(mount, "_conditions", new List<Condition>());
        Serialized(mount, "_commands", commands);
        Serialized(mount, "_mountType", type);
        Serialized(mount, "_triggeredCommands", triggered);
        Serialized(mount, "_syncedAnimations", new AVSyncedAnimation[0]);
    }
}
