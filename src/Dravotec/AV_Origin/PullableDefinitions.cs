using System;
using UnityEngine;

namespace Dravotec.AV_Origin {
    /// <summary>
    /// An IPullable that progresses itself at the maximum rate.
    /// </summary>
    public class AutomaticPullable : LerpPullable {
        /// <summary>
        /// The 0.05 rate only governs drift until Start raises it to 3 per second.
        /// </summary>
        public AutomaticPullable () : base (0.05f) {
        }


        /// <summary>
        /// Only one press is accepted: once Start sets the target to 1, this stays false.
        /// </summary>
        public override bool CanPull {
            get {
                return _progressSmoothDamp.Target < 0.01f;
            }
        }

        public override void Start () {
            base.Start ();
            SetTargetProgress (1.0f);
            _changePerSecond = 3.0f;
        }
    }


    /// <summary>
    /// An IPullable that has all progress applied instantly, and takes many
    /// attempts to pilot the IPullable to completion.
    /// </summary>
    public class InstantPullable : LerpPullable {
        private readonly float _incrementPerPull;
        private readonly float _pullThreshold;


        public InstantPullable () : base (0.05f) {
            _incrementPerPull = 0.025f;
            _pullThreshold = 0.2f;
        }

        public InstantPullable (float returnSpeedPerSecond, float incrementPerPull, float completedThreshold) : base (returnSpeedPerSecond) {
            _incrementPerPull = incrementPerPull;
            _pullThreshold = completedThreshold;
        }


        /// <summary>
        /// Pulls are allowed until progress reaches the threshold; after that the lerp carries it
        /// to completion.
        /// </summary>
        public override bool CanPull {
            get {
                return PullProgress < _pullThreshold;
            }
        }

        public override void Pull () {
            if (!CanPull) {
                throw new InvalidOperationException ("Cannot pull when CanPull is false.");
            }


            // With defaults, 0.025 per press against a 0.2 threshold needs eight presses; the
            // eighth sets the target to 1.
            float nextProgress = PullProgress + _incrementPerPull;
            if (nextProgress >= _pullThreshold) {
                SetTargetProgress (1.0f);
                _changePerSecond = 3.0f; // override varible return speed for success
            } else {
                // Progress jumps straight here, but the target is left unchanged, so OnUpdate
                // pulls the value back toward it at the return speed.
                PullProgress = nextProgress;
            }

            base.Pull ();
        }
    }


    /// <summary>
    /// Defines an IPullable that applies a change in progress per second only.
    /// Pulling will require the player to hold down the button to continue
    /// progressing the IPullable towards completion.
    /// </summary>
    public abstract class LerpPullable : IPullable {
        protected SmoothDampWrapper _progressSmoothDamp;
        protected float _changePerSecond;


        public LerpPullable (float changePerSecond) {
            _changePerSecond = changePerSecond;
            _progressSmoothDamp = new SmoothDampWrapper (0.1f);
        }


        /////////////////////////////////////////////////
        // IPullable.
        /////////////////////////////////////////////////
        public event EventHandler<EventArgs> OnStartPullingEvent;
        public event EventHandler<EventArgs> OnPullEvent;
        public event EventHandler<EventArgs> OnStopPullingEvent;
        public event EventHandler<ProgressEventArgs> OnPullProgressChangedEvent;
        public event EventHandler<EventArgs> OnPullCompletedEvent;

        public virtual bool CanPull {
            get {
                // Pulling is refused while the value is still moving toward its target.
                return !IsCompleted && _progressSmoothDamp.Target == _progressSmoothDamp.Value;
            }
        }

        public float PullProgress {
            get {
                return _progressSmoothDamp.Value;
            }
            protected set {
                // The change event fires before the value is stored and only when the value
                // actually differs.
                if (_progressSmoothDamp.Value != value) {
                    EventHelper.RaiseEvent<ProgressEventArgs> (this, OnPullProgressChangedEvent, new ProgressEventArgs (value));
                }

                _progressSmoothDamp.SetValue (value);
            }
        }

        public bool IsCompleted {
            get {
                // Exact float compare; OnUpdate clamps the last step to the difference so reaching
                // a target of 1 lands on exactly 1.0.
                return PullProgress == 1.0f;
            }
        }

        public void SetTargetProgress (float progress) {
            _progressSmoothDamp.SetTarget (Mathf.Clamp01 (progress));
        }

        public virtual void Start () {
            EventHelper.RaiseEvent<EventArgs> (this, OnStartPullingEvent, EventArgs.Empty);
        }

        public virtual void Pull () {
            EventHelper.RaiseEvent<EventArgs> (this, OnPullEvent, EventArgs.Empty);
        }

        public virtual void Stop () {
            EventHelper.RaiseEvent<EventArgs> (this, OnStopPullingEvent, EventArgs.Empty);
        }

        public virtual void SetCompleted () {
            PullProgress = 1.0f;
            SetTargetProgress (1.0f);
        }

        public void Reset () {
            PullProgress = 0.0f;
            SetTargetProgress (0.0f);
        }


        /////////////////////////////////////////////////
        // IUpdate.
        /////////////////////////////////////////////////
        public virtual void OnUpdate () {
            // Moves at most _changePerSecond times deltaTime per frame and never overshoots the
            // target.
            float difference = _progressSmoothDamp.Target - PullProgress;
            if (difference != 0.0f) {
                float change = 0.0f;

                if (difference > 0.0f) {
                    change = Mathf.Min (_changePerSecond * Time.deltaTime, difference);
                } else {
                    change = Mathf.Max (-_changePerSecond * Time.deltaTime, difference);
                }

                PullProgress += change;
                // Raised on every frame the value reaches 1 after a step, so listeners may see it
                // more than once if the target stays at 1.
                if (PullProgress >= 1.0f) {
                    EventHelper.RaiseEvent<EventArgs> (this, OnPullCompletedEvent, EventArgs.Empty);
                }
            }
        }
    }


    /// <summary>
    /// An IPullable that can be pulled owned by an object that can be moved.
    /// Each time the player pulls towards the object, it will move towards them
    /// by the set amount of distance. Player can never lose progress of moving
    /// the object once they start, and it will be a constant time
    /// </summary>
    public class ObjectPullable : LerpPullable {
        private const float _objectDistancePerPull = 0.5f;
        private const float _objectPullSpeedPerSeconds = 1.0f;

        private float _totalObjectMovementDistance;


        /// <summary>
        /// Rate works out to 1 over the distance, so the full move takes the distance in seconds;
        /// for 4 units the rate is 0.25 per second.
        /// </summary>
        public ObjectPullable (float totalObjectMovementDistance) : base (_objectPullSpeedPerSeconds / (totalObjectMovementDistance / _objectPullSpeedPerSeconds)) {
            _totalObjectMovementDistance = totalObjectMovementDistance;
        }


        public override void Pull () {
            if (!CanPull) {
                throw new InvalidOperationException ("Cannot pull when CanPull is false.");
            }

            // Each press adds half a unit as a fraction of the distance; for 4 units that is
            // 0.125, and SetTargetProgress clamps it to 1.
            SetTargetProgress (PullProgress + (_objectDistancePerPull / _totalObjectMovementDistance));
            base.Pull ();
        }

        public override void Stop () {
            // Releasing before completion sends the target back to 0, so unfinished progress
            // drains away.
            if (PullProgress != 1.0f) {
                SetTargetProgress (0.0f);
            }
            base.Stop ();
        }
    }
}
