/*
 * Passes once a legacy Animation is playing and its default clip's state has been running at least
 * a given number of seconds.
 */
using System;

using UnityEngine;

public class AnimationPlayingCondition : ICondition
{
    private readonly Animation animation;
    private readonly float secondsPlaying;

    public AnimationPlayingCondition(Animation animation, float secondsPlaying)
    {
        if (animation == null)
            throw new ArgumentNullException("animation");

        this.animation = animation;
        this.secondsPlaying = secondsPlaying;
    }

    public bool Passes
    {
        get
        {
            // The time is read from the state named after the default clip, so a different clip
            // playing on the same component is not measured; e.g. time 1.2 with secondsPlaying 1
            // passes.
            return animation.isPlaying && animation[animation.clip.name].time >= secondsPlaying;
        }
    }
}
