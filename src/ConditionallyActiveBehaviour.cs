using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Behaviour which will conditionally toggle the renderers, colliders and particle emission of its game object and its children.
/// </summary>
public class ConditionallyActiveBehaviour : MonoBehaviour
{
    // Public Members
    #region Public Data Members

    /// <summary>
    /// Condition to consider before game object is toggled.
    /// </summary>
    public List<Condition> conditions = new List<Condition>();

    #endregion

    // Unity Engine Callbacks
    #region Unity Engine Callback

    private void Start()
    {
        // Components are gathered once at Start; children added later are not toggled.
        _renderers = gameObject.GetComponentsInChildren<Renderer>();
        _colliders = gameObject.GetComponentsInChildren<Collider>();
        _particles = gameObject.GetComponentsInChildren<ParticleSystem>();
        // Everything starts disabled because previouslyActive is false, until the conditions first
        // pass.
        SetActive(previouslyActive);
    }

    private void Update()
    {
        // Update condition passes
        bool conditionsPasses = true;
        foreach (Condition condition in conditions)
        {
            if (!condition.Passes)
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
        for (var index = 0; index < _renderers.Length; index++)
        {
            var r = _renderers[index];
            r.enabled = active;
        }
        for (var index = 0; index < _colliders.Length; index++)
        {
            Collider c = _colliders[index];
            c.enabled = active;
        }
        for (var index = 0; index < _particles.Length; index++)
        {
            ParticleSystem c = _particles[index];
            // The emission module is a struct view; setting enabled on it updates the particle
            // system.
            ParticleSystem.EmissionModule module = c.emission;
            module.enabled = active;
        }
    }

    #endregion

    #region Private Data Members

    private bool previouslyActive = false;

    private Renderer[] _renderers;
    private Collider[] _colliders;
    private ParticleSystem[] _particles;

    #endregion
}
