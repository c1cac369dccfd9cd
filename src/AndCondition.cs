/*
 * Combines two conditions so that the result passes only when both of them pass.
 */
using UnityEngine;

public class AndCondition : ICondition
{
    private ICondition leftHandCondition;
    private ICondition rightHandCondition;

    public AndCondition(ICondition leftHandCondition, ICondition rightHandCondition)
    {
        this.leftHandCondition = leftHandCondition;
        this.rightHandCondition = rightHandCondition;
    }

    public bool Passes
    {
        get
        {
            // The && short-circuits, so the right-hand condition is not evaluated when the
            // left-hand one fails.
            return leftHandCondition.Passes && rightHandCondition.Passes;
        }
    }
}
