using System;

namespace Dravotec.AV_Origin
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Monobehaviour for labels in UI that need to show the text of to the GameVersion.
    /// Designing max flexibility, right now this will just disable itself when run, but leave any Text mesh or UI element intact.
    /// </summary>
    public class VersionLabel : MonoBehaviour
    {
        /// <summary>
        /// A pre-existing asset to define our Game Version
        /// </summary>
        public GameVersion gameVersion;

        void Start()
        {
            // Fails fast at start when no version asset is assigned in the inspector.
            if (gameVersion == null)
            {
                throw new ArgumentNullException("gameVersion");
            }

            // Disables only this component; the label's text and UI elements stay as they are.
            enabled = false;
        }
    }
}
