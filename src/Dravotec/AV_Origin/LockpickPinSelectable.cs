using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Contract a pin offers to LockpickPuzzle: highlight, lifting, and whether it is lifted all the
    /// way.
    /// </summary>
    public abstract class LockpickPinSelectable : MonoBehaviour
    {
        public abstract bool IsLifted { get; }

        public abstract void SetSelected();
        public abstract void UnsetSelected();
        public abstract void Lift();
    }
}
