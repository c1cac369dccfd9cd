/*
 * Keeps the loading view open while a checkpoint load runs or while the main state machine's
 * current state reports loading. Checkpoint manager events set and clear a flag: start loading
 * sets it and opens the view at once, while level loaded or game exited clears it. OnUpdate, which
 * the owner calls each frame, compares the combined loading state with the view and opens or
 * closes it only on a mismatch. Dispose removes the handlers added in the constructor.
 */
using System;

namespace Dravotec.AV_Origin
{
    public class LevelLoadViewController : IDisposable
    {
        private readonly State.StateMachine _mainStateMachine;
        private readonly AVCheckpointManager _checkpointManager;
        private readonly ILoadingView _loadingView;

        private bool _isLoadingCheckpoint;

        /// <summary>
        /// All three arguments are required. A null throws ArgumentNullException before any event
        /// is subscribed.
        /// </summary>
        public LevelLoadViewController(State.StateMachine mainStateMachine, AVCheckpointManager checkpointManager, ILoadingView loadingView)
        {
            if (mainStateMachine == null)
            {
                throw new ArgumentNullException("mainStateMachine");
            }
            if (checkpointManager == null)
            {
                throw new ArgumentNullException("checkpointManager");
            }
            if (loadingView == null)
            {
                throw new ArgumentNullException("loadingView");
            }

            _mainStateMachine = mainStateMachine;
            _checkpointManager = checkpointManager;
            _loadingView = loadingView;

            _checkpointManager.OnCheckpointStartLoading += HandleStartLoadingEvent;
            _checkpointManager.OnLoadCheckpointDataPostLevelLoad += HandleLoadedEvent;
            // Exiting the game mid-load also ends the checkpoint loading state, so the view can
            // close.
            _checkpointManager.OnCheckpointLoadingGameExited += HandleLoadedEvent;
        }

        public void OnUpdate()
        {
            // A null current state counts as not loading.
            bool changingStates = _mainStateMachine.CurrentState != null && _mainStateMachine.CurrentState.IsLoading;
            bool isLoading = _isLoadingCheckpoint || changingStates;
            // Open or Close is called only when the wanted state differs from IsOpen, so a steady
            // state does no work each frame.
            if (_loadingView != null && isLoading != _loadingView.IsOpen)
            {
                if (isLoading)
                {
                    _loadingView.Open();
                }
                else
                {
                    _loadingView.Close();
                }
            }
        }

        public void Dispose()
        {
            _checkpointManager.OnCheckpointStartLoading -= HandleStartLoadingEvent;
            _checkpointManager.OnLoadCheckpointDataPostLevelLoad -= HandleLoadedEvent;
            _checkpointManager.OnCheckpointLoadingGameExited -= HandleLoadedEvent;
        }

        private void HandleStartLoadingEvent(object sender, EventArgs e)
        {
            _isLoadingCheckpoint = true;
            // Opened immediately instead of waiting for the next OnUpdate.
            _loadingView.Open();
        }

        private void HandleLoadedEvent(object sender, EventArgs e)
        {
            _isLoadingCheckpoint = false;
        }
    }
}
