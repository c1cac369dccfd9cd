/*
 * Caches each light's shadow mode in Start. When the combined result of the conditions changes, it
 * restores those cached modes or sets LightShadows.None. Update touches the lights only on a
 * change, and Start applies the disabled state first because previouslyEnabled starts false.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.Common
{
    /// <summary>
    /// Toggles shadows on/off based on conditions
    /// </summary>
    public class ConditionallyEnableShadowsBehaviour : MonoBehaviour
    {
        public List<Condition> conditions = new List<Condition>();

        public List<Light> lights = new List<Light>();

        private bool previouslyEnabled = false;
        /// <summary>
        /// Indexed in step with lights; entries for null lights keep the enum's default value.
        /// </summary>
        private LightShadows[] shadowSettings;

        void Start()
        {
            // store shadow settings
            shadowSettings = new LightShadows[lights.Count];
            for (int i = 0; i < lights.Count; i++)
            {
                if (lights[i] != null)
                    shadowSettings[i] = lights[i].shadows;
            }

            // initialize
            SetShadowsEnabled(previouslyEnabled);
        }

        void Update()
        {
            bool newEnabled = true;

            // An empty conditions list counts as passing, which turns the cached shadows on.
            for (int i = 0; i < conditions.Count; i++)
            {
                if (conditions[i].Passes == false)
                    newEnabled = false;
            }

            if (newEnabled != previouslyEnabled)
            {
                previouslyEnabled = newEnabled;
                SetShadowsEnabled(newEnabled);
            }
        }

        private void SetShadowsEnabled(bool enabled)
        {
            for (int i = 0; i < lights.Count; i++)
            {
                if (lights[i] != null)
                    lights[i].shadows = enabled ? shadowSettings[i] : LightShadows.None;
            }
        }
    }
}
