using System;

namespace Dravotec.AV_Origin
{
    /*
     * Implements the `ICondition` interface based on whether `equippable`'s `IsEquipped` flag is set.
     */

    /// <summary>
    /// Returns true when with an equippable is equipped.
    /// </summary>
    public class EquippedCondition : ICondition
    {
        /// <summary>
        /// Both flags are read live on each Passes call.
        /// </summary>
        private IEquippable _equippable;

        public EquippedCondition(IEquippable equippable)
        {
            if (equippable == null)
            {
                throw new ArgumentNullException("equippable");
            }

            _equippable = equippable;
        }

        /// <summary>
        /// Fails while an equip transition is still running, even if IsEquipped is already set.
        /// </summary>
        public bool Passes { get { return _equippable.IsEquipped && !_equippable.IsTransitioningEquipped; } }
    }
}
