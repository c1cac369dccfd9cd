/*
 * Inspector-configured data for one level, holding its ID, localization key and lock images, which
 * also works as an unlockable. A level counts as unlocked if it is unlocked by default or after
 * Unlock. UnlockedEvent is raised only on the first Unlock, and Reset clears only the runtime
 * flag.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Specific settings per level.
    /// </summary>
    [System.Serializable()]
    public class LevelSettings : IUnlockable
    {
        /// <summary>
        /// Global level identifier. Needs to be the same as present in GameLevels.cs and Scene name.
        /// </summary>
        [SerializeField]
        string _levelID;

        [SerializeField]
        private string _levelLocalizationKey;

        [SerializeField]
        bool _isUnlockedByDefault;

        [SerializeField]
        Sprite _lockedImage;

        [SerializeField]
        Sprite _unlockedImage;

        /// <summary>
        /// Private and without SerializeField, so Unity does not serialize it and it starts out
        /// false.
        /// </summary>
        bool _isUnlocked;

        #region IUnlockable implementation
        public event ContextEventHandler<IUnlockable> UnlockedEvent;
        #endregion
        public string LevelID { get { return _levelID; }}
        public string LevelLocalizationKey { get { return _levelLocalizationKey; } }
        public Sprite LockedImage { get { return _lockedImage; } }
        public Sprite UnlockedImage { get { return _unlockedImage; } }

        #region IUnlockable implementation

        public string UnlockableID
        {
            get {
                // Example: a level ID of "Intro" gives "LEVEL_Intro".
                return "LEVEL_" + _levelID;
            }
        }

        public bool IsUnlocked
        {
            get {
                // A level unlocked by default stays unlocked even after Reset.
                return _isUnlocked || _isUnlockedByDefault;
            }
        }

        public void Unlock()
        {
            if(!_isUnlocked)
            {
                _isUnlocked = true;
                // Raised only on the change from locked to unlocked, so repeated calls to Unlock
                // stay silent.
                EventHelper.RaiseEvent(this, UnlockedEvent);
            }
        }

        public void Reset()
        {
            _isUnlocked = false;
        }
        #endregion
    }
}
