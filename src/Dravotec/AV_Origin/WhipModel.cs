/*
 * Holds the whip's state as a state machine with five states keyed by WhipStateIDs and turns its
 * changes into begin, progress and completion events. Throw and Return switch states, the throw
 * and return states report progress, and the handlers here move to Thrown or Returned at progress
 * 1. The owner must call OnUpdate each frame, since progress only advances there. CurrentTarget is
 * the target of the active throw and LastTarget the one before, which the return state measures
 * against.
 */
namespace Dravotec.AV_Origin
{
    using System;
    using UnityEngine;

    public class WhipModel : IDisposable, IWhipModel
    {
        private Transform _whipBase;

        private State.StateMachine _stateMachine;

        private ThrowWhipState _throwState;
        private ReturnWhipState _returnState;

        public event EventHandler<EventArgs> OnBeginThrowEvent;
        public event EventHandler<EventArgs> OnBeginDelayedThrowEvent;
        public event EventHandler<ProgressEventArgs> OnThrowProgressEvent;
        public event EventHandler<EventArgs> OnThrowCompletedEvent;
        public event EventHandler<EventArgs> OnBeginReturnEvent;
        public event EventHandler<ProgressEventArgs> OnReturnProgressEvent;
        public event EventHandler<EventArgs> OnReturnCompletedEvent;

        public WhipModel(Transform whipBase, float throwProgressDelay)
        {
            _whipBase = whipBase;

            _throwState = new ThrowWhipState(this);
            _returnState = new ReturnWhipState(this);

            _throwState.doneLoadingEvent += HandleBeginThrowEvent;
            _throwState.OnProgressChangedEvent += HandleThrowProgressChangedEvent;
            _returnState.OnProgressChangedEvent += HandleReturnProgressChangedEvent;

            _stateMachine = new State.StateMachine();
            // The two idle states share a class and differ only by ID.
            _stateMachine.AddState(new IdleWhipState(WhipStateIDs.Returned));
            _stateMachine.AddState(new IdleWhipState(WhipStateIDs.Thrown));
            _stateMachine.AddState(_throwState);
            _stateMachine.AddState(_returnState);
            _stateMachine.AddState(new DelayedWhipState(WhipStateIDs.DelayedThrowingState, WhipStateIDs.Throwing, throwProgressDelay));

            // Starts in Returned, so CanThrow and IsReturned are true right after construction.
            _stateMachine.SetState(WhipStateIDs.Returned);
        }

        public IWhipTarget CurrentTarget
        {
            get;
            private set;
        }

        public IWhipTarget LastTarget
        {
            get;
            private set;
        }

        public bool CanThrow
        {
            get
            {
                // A throw may start from rest or while a previous throw sits at its target, but
                // not mid-throw or mid-return.
                return IsReturned || IsThrown;
            }
        }

        public bool IsReturned
        {
            get
            {
                return _stateMachine.CurrentState.ID == WhipStateIDs.Returned;
            }
        }

        bool IsThrowing
        {
            get
            {
                return _stateMachine.CurrentState.ID == WhipStateIDs.Throwing ||
                    _stateMachine.CurrentState.ID == WhipStateIDs.DelayedThrowingState;
            }
        }

        bool IsThrown
        {
            get
            {
                return _stateMachine.CurrentState.ID == WhipStateIDs.Thrown;
            }
        }

        bool IsReturning
        {
            get
            {
                return _stateMachine.CurrentState.ID == WhipStateIDs.Returning;
            }
        }

        public float DistanceToTarget(Vector3 target)
        {
            // Straight-line distance from the whip base's current position, used by both timed
            // states.
            return Vector3.Distance(_whipBase.position, target);
        }

        public void Throw(IWhipTarget target)
        {
            if (CanThrow)
            {
                // Set before SetState because ThrowWhipState reads CurrentTarget in OnLoad to size
                // its duration.
                UpdateTargets(target);
                _stateMachine.SetState(WhipStateIDs.Throwing);
                EventHelper.RaiseEvent(this, OnBeginThrowEvent, EventArgs.Empty);
            }
        }

        public void Return()
        {
            // A second Return while returning is ignored, keeping the progress already made.
            if (!IsReturning)
            {
                // Moves the current target into LastTarget, which ReturnWhipState measures
                // against; calling Return with no current target leaves LastTarget null.
                UpdateTargets(null);
                _stateMachine.SetState(WhipStateIDs.Returning);
                EventHelper.RaiseEvent(this, OnBeginReturnEvent, EventArgs.Empty);
            }
        }

        public void ReturnInstant()
        {
            if (!IsReturning)
            {
                UpdateTargets(null);
                // Jumps straight to Returned and raises the begin and completed events back to
                // back, with no progress events.
                _stateMachine.SetState(WhipStateIDs.Returned);
                EventHelper.RaiseEvent(this, OnBeginReturnEvent, EventArgs.Empty);
                EventHelper.RaiseEvent(this, OnReturnCompletedEvent, EventArgs.Empty);
            }
        }

        void UpdateTargets(IWhipTarget newTarget)
        {
            LastTarget = CurrentTarget;
            CurrentTarget = newTarget;
        }

        public void OnUpdate()
        {
            _stateMachine.Update();
        }

        public void Dispose()
        {
            // Detaches only from the two states' events; subscribers to this model's own events
            // stay attached.
            _throwState.doneLoadingEvent -= HandleBeginThrowEvent;
            _throwState.OnProgressChangedEvent -= HandleThrowProgressChangedEvent;
            _returnState.OnProgressChangedEvent -= HandleReturnProgressChangedEvent;
        }

        void HandleBeginThrowEvent(State state)
        {
            // Relays the throw state's doneLoadingEvent as OnBeginDelayedThrowEvent.
            EventHelper.RaiseEvent(this, OnBeginDelayedThrowEvent, EventArgs.Empty);
        }

        void HandleThrowProgressChangedEvent(object sender, ProgressEventArgs e)
        {
            EventHelper.RaiseEvent(this, OnThrowProgressEvent, e);
            if (e.Progress >= 1)
            {
                // The state switches before the completed event, so listeners such as
                // WhipController's handler already see IsThrown and CanThrow true.
                _stateMachine.SetState(WhipStateIDs.Thrown);
                EventHelper.RaiseEvent(this, OnThrowCompletedEvent, EventArgs.Empty);
            }
        }

        void HandleReturnProgressChangedEvent(object sender, ProgressEventArgs e)
        {
            EventHelper.RaiseEvent(this, OnReturnProgressEvent, e);
            if (e.Progress >= 1)
            {
                // Same order as for throws: listeners of OnReturnCompletedEvent already see
                // IsReturned true.
                _stateMachine.SetState(WhipStateIDs.Returned);
                EventHelper.RaiseEvent(this, OnReturnCompletedEvent, EventArgs.Empty);
            }
        }
    }
}
