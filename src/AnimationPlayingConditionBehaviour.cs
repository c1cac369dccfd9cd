/*
 * Inspector wrapper that builds an AnimationPlayingCondition from its fields and forwards Passes
 * to it.
 */
using UnityEngine;

public class AnimationPlayingConditionBehaviour : Condition
{
    public Animation playingAnimation;
    public float secondsPlaying;

    private ICondition condition;

    public override bool Passes
    {
        get
        {
            return condition.Passes;
        }
    }

    private void Awake()
    {
        // The field values are copied here once, so later edits to them have no effect, and a null
        // animation throws here.
        this.condition = new AnimationPlayingCondition(playingAnimation, secondsPlaying);
    }
}
