using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Returns true if torch mechanic is enabled for the current version
    /// </summary>
    public class TorchEnabledCondition : ICondition
    {
        /// <summary>
        /// Settings object shared by the game; changes to it show up on the next check.
        /// </summary>
        private GameMechanicsSettings _gameMechanicsSettings;

        public TorchEnabledCondition(GameMechanicsSettings gameMechanicsSettings)
        {
            if (gameMechanicsSettings == null)
            {
                throw new ArgumentNullException("gameMechanicsSettings");
            }

            _gameMechanicsSettings = gameMechanicsSettings;
        }

        /// <summary>
        /// Says whether the torch mechanic exists, not whether the torch is lit.
        /// </summary>
        public bool Passes { get { return _gameMechanicsSettings.TorchEnabled; } }
    }
}
