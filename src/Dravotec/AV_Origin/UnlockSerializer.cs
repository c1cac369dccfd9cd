/*
 * Persists which unlockables are unlocked inside AVSaveGameTO. The constructor registers with the
 * SavegameManager, and AddUnlockable subscribes to each unlockable's unlock event. Saving appends
 * each registered, unlocked ID to data.Unlocks.unlockedIds without duplicates. Loading calls
 * Unlock on every registered unlockable whose ID is listed and warns about IDs with no match;
 * isLoading is set meanwhile, so these unlocks do not raise RequestSaving. OnClearData resets
 * every registered unlockable, and Dispose unregisters from the manager and unsubscribes all
 * unlockables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class UnlockSerializer: IDisposable, ISavable<AVSaveGameTO>
    {
        private readonly SavegameManager<AVSaveGameTO> saveGameManager;
        private readonly bool _saveAfterUnlock;
        
        private readonly List<IUnlockable> _unlockables;

        private bool isLoading;

        public event EventHandler RequestSaving;


        public UnlockSerializer(SavegameManager<AVSaveGameTO> saveGameManager, bool saveAfterUnlock = true)
        {
            this.saveGameManager = saveGameManager;
            _saveAfterUnlock = saveAfterUnlock;
            _unlockables = new List<IUnlockable>();

            this.saveGameManager.AddSavable(this);
        }



        public void Dispose()
        {
            saveGameManager.RemoveSavable(this);

            // RemoveUnlockable changes _unlockables, so enumerating that list directly would throw
            // on modification; the loop walks a copy instead.
            var copyList = new List<IUnlockable>(_unlockables);

            foreach (var unlockable in copyList)
                RemoveUnlockable(unlockable);
        }

        public void AddUnlockable(IUnlockable unlockable)
        {
            // Rejecting duplicates keeps HandleUnlockedEvent from being subscribed twice to the
            // same unlockable.
            if (_unlockables.Contains(unlockable) == true)
            {
                throw new InvalidOperationException("Cannot add Unlockable when it is already added.");
            }

            unlockable.UnlockedEvent += HandleUnlockedEvent;
            _unlockables.Add(unlockable);
        }

        public void RemoveUnlockable(IUnlockable unlockable)
        {
            if (_unlockables.Contains(unlockable) == false)
            {
                throw new InvalidOperationException("Cannot remove Unlockable when it is not added.");
            }

            unlockable.UnlockedEvent -= HandleUnlockedEvent;
            _unlockables.Remove(unlockable);
        }

        public bool HasUnlockable(IUnlockable unlockable)
        {
            return _unlockables.Contains(unlockable);
        }

        public void OnSaveData(AVSaveGameTO data)
        {
            // Save data without an unlocks section gets an empty one, whose list is created by
            // UnlocksTO's initializer.
            if (data.Unlocks == null)
            {
                data.Unlocks = new UnlocksTO();
            }

            for (int i = 0; i < _unlockables.Count; i++)
            {
                string unlockId = _unlockables[i].UnlockableID;
                
                // Saving only appends: an ID already in the data stays there even if its
                // unlockable is now locked or not registered.
                if (data.Unlocks.unlockedIds.Contains(unlockId) == false && _unlockables[i].IsUnlocked == true)
                    data.Unlocks.unlockedIds.Add(unlockId);
            }
        }

        public void OnLoadData(AVSaveGameTO data)
        {
            isLoading = true; 
            
            if (data != null)
            {
                if (data.Unlocks != null)
                {
                    for (int i = 0; i < data.Unlocks.unlockedIds.Count; i++)
                    {
                        bool found = false;
                        for (int j = 0; j < _unlockables.Count; j++)
                        {
                            // Every registered unlockable with a matching ID is unlocked, not only
                            // the first, and the warning fires only when none matched.
                            if (_unlockables[j].UnlockableID.Equals(data.Unlocks.unlockedIds[i]))
                            {
                                _unlockables[j].Unlock();
                                found = true;
                            }
                        }
                        if (found == false)
                        {
                            Debug.LogWarning(string.Format("[UnlockSerializer.OnLoadData] No unlockable with the name {0} was found but is unlocked, please make sure all unlockables are added.", data.Unlocks.unlockedIds[i]));
                        }
                    }
                }
                else
                {
                    Debug.Log("[UnlockSerializer.OnLoadData] No unlocked levels found");
                }
            }
            else
            {
                Debug.LogError("[UnlockSerializer.OnLoadData] loaded data is null");
            }
            
            isLoading = false;
        }

        public void OnClearData()
        {
            for (int i = 0; i < _unlockables.Count; i++)
            {
                _unlockables[i].Reset();                
            }
        }

        private void HandleUnlockedEvent(IUnlockable unlocked)
        {
            // A save is requested after each unlock outside loading when saveAfterUnlock was true
            // at construction.
            if (_saveAfterUnlock == true && isLoading == false)
                EventHelper.RaiseEvent(this, RequestSaving);
        }
    }


    [Serializable]
    public class UnlocksTO
    {
        /// <summary>
        /// Initialized here so that a newly created UnlocksTO already has a list to append to.
        /// </summary>
        public List<string> unlockedIds = new List<string>();
    }
}
