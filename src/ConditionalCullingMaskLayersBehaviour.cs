/*
 * Shows or hides a set of named layers on a camera's culling mask depending on a condition. Start
 * applies the state for the current result once; LateUpdate then changes the mask only when the
 * result switches, tracked by conditionPasses.
 */
using System;

using UnityEngine;

public class ConditionalCullingMaskLayersBehaviour : MonoBehaviour
{
    // Public Members
    #region Public Data Members

    /// <summary>
    /// Condition to consider before layers are toggled.
    /// </summary>
    public Condition condition;

    public Camera targetCamera;

    public string[] layerNames;

    #endregion

    // Unity Engine Callbacks
    #region Unity Engine Callback

    private void Start()
    {
        if (targetCamera == null)
            throw new ArgumentNullException("targetCamera");

        if (condition == null)
            throw new ArgumentNullException("condition");

        // An empty array is rejected with the same exception type as a null one.
        if (layerNames == null || layerNames.Length == 0)
            throw new ArgumentNullException("layerNames");

        // This initial pass does not update conditionPasses, so when the condition already passes,
        // the first LateUpdate applies the enable step a second time.
        if (condition.Passes)
        {
            foreach (string layerName in layerNames)
                targetCamera.cullingMask = (int)LayerHelper.EnableLayerOnMask(targetCamera.cullingMask, layerName);
        }
        else
        {
            foreach (string layerName in layerNames)
                targetCamera.cullingMask = (int)LayerHelper.DisableLayerOnMask(targetCamera.cullingMask, layerName);
        }
    }

    /// <summary>
    /// Running in LateUpdate lets the condition see state changed by other components' Update in
    /// the same frame.
    /// </summary>
    private void LateUpdate()
    {
        if (condition.Passes)
        {
            if (!conditionPasses)
            {
                foreach (string layerName in layerNames)
                    targetCamera.cullingMask = (int)LayerHelper.EnableLayerOnMask(targetCamera.cullingMask, layerName);
                conditionPasses = true;
            }
        }
        else if (conditionPasses)
        {
            foreach (string layerName in layerNames)
                targetCamera.cullingMask = (int)LayerHelper.DisableLayerOnMask(targetCamera.cullingMask, layerName);
            conditionPasses = false;
        }
    }

    #endregion

    #region Private Data Members

    /// <summary>
    /// Records the last result applied by LateUpdate; starts false, matching a mask with the layers
    /// disabled.
    /// </summary>
    private bool conditionPasses = false;

    #endregion
}
