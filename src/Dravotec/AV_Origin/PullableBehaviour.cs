using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin {
    /// <summary>
    /// Defines a MonoBehaviour that defines how a player can interact with an
    /// IPullable.
    /// </summary>
    public abstract class PullableBehaviour : AVSerializableBehaviour {
        /// <summary>
        /// The unique string ID of the IPullable that designates a unique lever
        /// in the game, used for serialization.
        /// </summary>
        [SerializeField]
        private string _uniquePullableID;

        [SerializeField]
        [Header("Pulled Events")]
        private List<CommandBehaviour> _pullCompletedCommands;

        /// <summary>
        /// The IPullable that this behaviour manipulates.
        /// </summary>
        public abstract IPullable Pullable {
            get;
        }


        protected abstract void OnLoadedCompleted ();


        /// <summary>
        /// A true value designates that the state of this IPullable should be
        /// saved in the players checkpoints.
        /// </summary>
        [Header ("Pullable Config")]
        [SerializeField]
        private bool _serialize = true;


        protected override void Start () {
            base.Start ();

            Pullable.OnPullCompletedEvent += HandlePullCompletedEvent;
        }

        protected override void OnDestroy () {
            base.OnDestroy ();
            Pullable.OnPullCompletedEvent -= HandlePullCompletedEvent;
        }

        protected virtual void Update () {
            Pullable.OnUpdate ();
        }

        protected override void OnSave (AVSavedCheckpointTO saveData) {
            if(!_serialize) {
                return;
            }

            // Overwrites an existing entry, so two behaviours sharing an ID leave only the last
            // saved state.
            if(saveData.pullablesCompletedStates.ContainsKey(_uniquePullableID)) {
                saveData.pullablesCompletedStates[_uniquePullableID] = Pullable.IsCompleted;
            } else {
                saveData.pullablesCompletedStates.Add(_uniquePullableID, Pullable.IsCompleted);
            }
        }

        protected override void OnLoad (AVSavedCheckpointTO saveData) {

        }

        protected override void OnLoadPostLevelLoad (AVSavedCheckpointTO saveData) {
            if(!_serialize) {
                return;
            }

            bool pullCompleted = false;
            // A missing entry logs an error and leaves pullCompleted false, so the pullable stays
            // in its default state.
            if(!saveData.pullablesCompletedStates.TryGetValue(_uniquePullableID, out pullCompleted)) {
                Debug.LogError(string.Format("Unable to load completed state for pullable {0}, it remains in default state.", _uniquePullableID));
            }

            if(pullCompleted) {
                // Sets progress directly and raises no completion event, so completion commands
                // are not rerun on load; subclasses restore visuals in OnLoadedCompleted.
                Pullable.SetCompleted();
                OnLoadedCompleted();
            }
        }

        protected virtual void HandlePullCompletedEvent (object sender, EventArgs e) {
            if (_pullCompletedCommands != null) {
                for (int i = 0; i < _pullCompletedCommands.Count; i++) {
                    _pullCompletedCommands[i].Execute ();
                }
            }
        }   
    }
}
