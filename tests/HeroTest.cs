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
}
