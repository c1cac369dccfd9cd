/*
 * Switches a camera's field of view to a target value while a condition passes and restores the
 * value it had at Start when the condition stops passing.
 */
using System;
using UnityEngine;

public class ConditionalFOVChangeBehaviour : MonoBehaviour
{
    // Public Members
    #region Public Data Members

    /// <summary>
    /// Condition to consider before the field of view is changed.
    /// </summary>
    public Condition condition;

    public Camera targetCamera;

    public float targetFoV;

    #endregion

    // Unity Engine Callbacks
    #region Unity Engine Callback

    private void Start()
    {
        if (targetCamera == null)
            throw new ArgumentNullException("targetCamera");

        if (condition == null)
            throw new ArgumentNullException("condition");

        // A zero or negative target, such as 0 or -10, is rejected at Start.
        if (targetFoV <= 0.0f)
            throw new ArgumentOutOfRangeException("targetFoV");

        // Captured once; field-of-view changes made later by other code are overwritten when this
        // restores it.
        defaultFoV = targetCamera.fieldOfView;
    }

    private void LateUpdate()
    {
        // The camera is written only when the result flips, so other code can change the view
        // while the result stays the same.
        if (condition.Passes)
        {
            if (!conditionPasses)
            {
                targetCamera.fieldOfView = targetFoV;
                conditionPasses = true;
            }
        }
        else if (conditionPasses)
        {
            targetCamera.fieldOfView = defaultFoV;
            conditionPasses = false;
        }
    }

    #endregion

    #region Private Data Members

    private bool conditionPasses = false;
    private float defaultFoV;

    #endregion
}
