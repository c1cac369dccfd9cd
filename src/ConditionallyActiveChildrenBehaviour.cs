using System;
using System.Collections.Generic;
using UnityEngine;

public class ConditionallyActiveChildrenBehaviour : MonoBehaviour
{
    // Public Members
    #region Public Data Members

    /// <summary>
    /// Conditions to consider before the child game objects are toggled.
    /// </summary>
    public List<Condition> conditions = new List<Condition>();

    #endregion

    // Unity Engine Callbacks
    #region Unity Engine Callback

    private void Start()
    {
        // All children are deactivated at Start until the conditions pass.
        SetActive(previouslyActive);
    }

    private void Update()
    {
        // Update condition passes
        bool conditionsPasses = true;
        // An empty condition list counts as passing, activating the children on the first update.
        for (int i = 0; i < conditions.Count; i++)
        {
            if (!conditions[i].Passes)
                conditionsPasses = false;
        }

        // Update active only when we must
        if (conditionsPasses != previouslyActive)
        {
            previouslyActive = conditionsPasses;
            SetActive(conditionsPasses);
        }
    }

    #endregion

    #region Utilities

    private void SetActive(bool active)
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Applies to every direct child; deeper descendants follow their parent's active
            // state.
            transform.GetChild(i).gameObject.SetActive(active);
            if (name.Equals("Overworld"))
                Debug.Log("Setting active: " + active);
        }
    }

    #endregion

    // Internal Members
    #region Private Data Members

    private bool previouslyActive = false;

    #endregion
}
