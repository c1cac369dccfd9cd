/*
 * Runs a set of commands once every lever in the inspector list reports completed, by listening to
 * each lever's pull-completed event.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class MultipleLeversActionBehaviour : MonoBehaviour {
        [SerializeField]
        private PullableBehaviour[] _levers;

        [SerializeField]
        private CommandBehaviour[] _onAllLeversPulledCommands;
        
        
        private void Awake () {
        }

        private void Start () {
            for (int i = 0; i < _levers.Length; i++) {
                _levers[i].Pullable.OnPullCompletedEvent += HandlePullablePullCompletedEvent;
            }
        }

        private void OnDestroy () {
            for (int i = 0; i < _levers.Length; i++) {
                _levers[i].Pullable.OnPullCompletedEvent -= HandlePullablePullCompletedEvent;
            }
        }

        private void OnAllLeversPulled () {
            for (int i = 0; i < _onAllLeversPulledCommands.Length; i++) {
                _onAllLeversPulledCommands[i].Execute ();
            }
        }

        /// <summary>
        /// Re-checks all levers whenever any one completes; the commands run in array order on each
        /// completion event that finds every lever done, and never when the lever list is empty,
        /// since nothing is subscribed then.
        /// </summary>
        private void HandlePullablePullCompletedEvent (object sender, EventArgs e) {
            bool allPulled = true;
            for (int i = 0; i < _levers.Length; i++) {
                if (!_levers[i].Pullable.IsCompleted) {
                    allPulled = false;
                    break;
                }
            }

            if (allPulled) {
                OnAllLeversPulled();
            }
        }
    }
}
