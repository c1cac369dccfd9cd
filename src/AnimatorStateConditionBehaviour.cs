/*
 * Inspector wrapper that builds an AnimatorStateCondition from its public fields in Awake and
 * forwards Passes to it.
 */
using UnityEngine;

public class AnimatorStateConditionBehaviour : Condition
{
    #region Public Members

    public Animator animator;
    public string stateName;
    public int layerIndex;
    public float secondsPlaying;

    #endregion

    #region Class Properties

    public override bool Passes
    {
        get
        {
            // Relies on Awake having created the wrapped condition.
            return condition.Passes;
        }
    }

    #endregion

    #region Unity Engine Callbacks

    private void Awake()
    {
        // Values are captured once; an empty stateName or null animator throws here during Awake.
        condition = new AnimatorStateCondition(animator, stateName, layerIndex, secondsPlaying);
    }

    #endregion

    #region Private Members

    private ICondition condition;

    #endregion
}
