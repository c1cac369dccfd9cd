/*
 * Passes when an Animator layer's current state has the given name and has played for at least a
 * given number of seconds.
 */
using System;

using UnityEngine;

public class AnimatorStateCondition : ICondition
{
    private readonly Animator animator;
    private readonly string stateName;
    private readonly int layerIndex;
    private readonly float secondsPlaying;

    public AnimatorStateCondition(Animator animator, string stateName, int layerIndex, float secondsPlaying)
    {
        if (animator == null)
            throw new ArgumentNullException("animator");
        // An empty name is rejected with the same exception type as a null one.
        if (String.IsNullOrEmpty(stateName))
            throw new ArgumentNullException("stateName");

        this.animator = animator;
        this.stateName = stateName;
        this.layerIndex = layerIndex;
        this.secondsPlaying = secondsPlaying;
    }

    public bool Passes
    {
        get
        {
            // Only the current state of the given layer is inspected; a state that is merely the
            // target of a transition is not.
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(layerIndex);
            // Elapsed seconds are derived from normalized time, which counts loops in its integer
            // part: 0.75 of a 2-second state is 1.5 seconds, and 2.5 loops is 5 seconds.
            return stateInfo.IsName(stateName) && stateInfo.normalizedTime * stateInfo.length >= secondsPlaying;
        }
    }
}
