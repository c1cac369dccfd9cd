using System.Collections.Generic;
using UnityEngine;

public class ConditionallyActiveAudioLoopBehaviour : MonoBehaviour
{
    // Public Members
    #region Public Data Members

    /// <summary>
    /// Conditions to consider before the audio loop is toggled.
    /// </summary>
    public List<Condition> conditions = new List<Condition>();

    public AudioLoopBehaviour audioLooper;

    #endregion

    // Unity Engine Callbacks
    #region Unity Engine Callback

    private void Update()
    {
        // Update condition passes
        bool conditionsPasses = true;
        // All conditions must pass; an empty list keeps the loop active.
        for (int i = 0; i < conditions.Count; i++)
        {
            if (!conditions[i].Passes)
                conditionsPasses = false;
        }

        // Written every frame, overriding any other change to IsActive.
        audioLooper.IsActive = conditionsPasses;
    }

    #endregion
}
