/*
 * Enables a referenced Behaviour only while every listed condition passes, starting disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConditionallyActiveBehaviourBehaviour : MonoBehaviour
{
    public UnityEngine.Behaviour behaviour;

    public List<Condition> conditions = new List<Condition>();

    private void Start()
    {
        SetActive(false);
    }

    private void Update()
    {
        // Update condition passes
        bool conditionsPasses = true;
        // All conditions are evaluated each frame, with no early exit; an empty list keeps the
        // behaviour enabled.
        foreach (Condition condition in conditions)
        {
            if (!condition.Passes)
                conditionsPasses = false;
        }

        // The enabled flag is written every frame, so it overrides changes made elsewhere.
        SetActive(conditionsPasses);
    }

    private void SetActive(bool active)
    {
        behaviour.enabled = active;
    }
}
