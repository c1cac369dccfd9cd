/*
 * Inspector-configured condition that passes only when both referenced Condition components pass,
 * and that refuses to start without both.
 */
using System;

using UnityEngine;

public class AndConditionBehaviour : Condition
{
    public Condition leftHandCondition;
    public Condition rightHandCondition;

    public override bool Passes
    {
        get
        {
            // The right-hand condition is only evaluated when the left-hand one passes.
            return leftHandCondition.Passes && rightHandCondition.Passes;
        }
    }

    /// <summary>
    /// Validating in Awake makes a missing reference fail when the scene loads rather than on the
    /// first read of Passes.
    /// </summary>
    private void Awake()
    {
        if (leftHandCondition == null)
            throw new ArgumentNullException("leftHandCondition");
        if (rightHandCondition == null)
            throw new ArgumentNullException("rightHandCondition");
    }
}
