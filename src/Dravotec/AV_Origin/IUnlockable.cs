namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for unlockable behaviour.
    /// </summary>
    public interface IUnlockable
    {
        /// <summary>
        /// Event to notify when the unlockable has been unlocked.
        /// </summary>
        event ContextEventHandler<IUnlockable> UnlockedEvent;

        /// <summary>
        /// The id of the unlockable.
        /// </summary>
        string UnlockableID { get; }

        /// <summary>
        /// Indicates if the unlockable item has been unlocked yet.
        /// </summary>
        bool IsUnlocked { get; }

        /// <summary>
        /// Unlock the item.
        /// </summary>
        void Unlock();
        
        /// <summary>
        /// Reset the unlockable item.
        /// </summary>
        void Reset();
    }
}
