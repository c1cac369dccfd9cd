/*
 * Drives a single active pull: BeginPull attaches an IPullable and blocks motion-controller and
 * whip input, OnUpdate forwards the pull and exit buttons each frame, and StopPull detaches it,
 * returns the whip and lifts the blocks. The pullable's completion event ends the pull
 * automatically. Extra blockers registered here can suspend button handling without ending the
 * pull.
 */
using System;
using System.Collections.Generic;

namespace Dravotec.AV_Origin {
    public class PullableController : IPullableController {
        private readonly IWhipController _whipController;
        private readonly PlayerController _playerController;
        private List<PlayerController.isBlockingInput> pullBlockers = new List<PlayerController.isBlockingInput> ();


        public PullableController (IWhipController whipController, PlayerController playerController) {
            if (whipController == null) {
                throw new ArgumentNullException ("whipController");
            }

            if (playerController == null) {
                throw new ArgumentNullException ("playerController");
            }

            _whipController = whipController;
            _playerController = playerController;
        }

        public bool IsPulling {
            get {
                return _pullable != null;
            }
        }

        /// <summary>
        /// Non-null exactly while a pull is active; IsPulling is derived from it.
        /// </summary>
        private IPullable _pullable;
        public IPullable Pullable {
            get {
                return _pullable;
            }
        }

        public bool IsPullInputBlocked {
            get {
                // Find returns the first blocker whose delegate reports true, so any one blocker
                // is enough; with no blockers this is false.
                return pullBlockers.Find (blocker => blocker ()) != null;
            }
        }

        /// <summary>
        /// Duplicates are ignored, so the list holds each delegate at most once and one removal
        /// undoes it.
        /// </summary>
        public void AddPullBlocker (PlayerController.isBlockingInput blocker) {
            if (!pullBlockers.Contains (blocker)) {
                pullBlockers.Add (blocker);
            }
        }

        public void RemovePullBlocker (PlayerController.isBlockingInput blocker) {
            if (pullBlockers.Contains (blocker)) {
                pullBlockers.Remove (blocker);
            }
        }

        /// <summary>
        /// Throws rather than replacing an active pull, so callers must call StopPull first.
        /// </summary>
        public void BeginPull (IPullable pullable) {
            if (IsPulling) {
                throw new InvalidOperationException ("Cannot begin pulling when IsPulling is true.");
            }

            if (!pullable.CanPull) {
                throw new InvalidOperationException ("Cannot begin pulling when IPullable.CanPull is false.");
            }

            _pullable = pullable;
            _pullable.OnPullCompletedEvent += HandlePullablePullCompletedEvent;
            _pullable.Start ();

            _playerController.AddMotionControllerInputBlocker (BlockInput);
            _playerController.AddWhipInputBlocker (BlockInput);
        }

        public void StopPull () {
            if (!IsPulling) {
                throw new InvalidOperationException ("Cannot stop pulling when IsPulling is false.");
            }

            // Unsubscribes before Stop, so a completion raised from here on cannot call StopPull
            // again once the field is cleared.
            _pullable.OnPullCompletedEvent -= HandlePullablePullCompletedEvent;
            _pullable.Stop ();
            _pullable = null;

            _whipController.Return ();

            _playerController.RemoveMotionControllerInputBlocker (BlockInput);
            _playerController.RemoveWhipInputBlocker (BlockInput);
        }

        public void OnUpdate () {
            if (!IsPulling) {
                return;
            }

            if (!IsPullInputBlocked) {
                if (_pullable.CanPull && InputCacher.GetButtonDown ("GrapplePullObject", false)) {
                    _pullable.Pull ();
                }

                // Rechecked because StopPull throws when IsPulling is false.
                if (IsPulling && InputCacher.GetButtonDown ("GrappleExitPull", false)) {
                    StopPull ();
                }
            }
        }

        /// <summary>
        /// Registered with the player controller for the duration of a pull; because it reads
        /// IsPulling, it returns false if it is still registered after the pull ends.
        /// </summary>
        private bool BlockInput () {
            return IsPulling;
        }

        private void HandlePullablePullCompletedEvent (object sender, EventArgs e) {
            StopPull ();
        }
    }
}
