/*
 * A whip state that waits a fixed time and then asks its parent state machine to switch to a
 * configured next state. Loading finishes at once: OnLoad resets the timer, marks the state loaded
 * and raises doneLoadingEvent, so IsLoading is constantly false. WhipModel registers it under
 * DelayedThrowingState with Throwing as the next state and its throwProgressDelay as the delay.
 */
namespace Dravotec.AV_Origin
{
    using UnityEngine;

    public class DelayedWhipState : State
    {
        private readonly int _id;
        private readonly int _nextStateID;

        private bool _isLoaded;

        private float _delay;
        private float _currentProgress;

        //---------------------------------
        // State Public Methods

        public DelayedWhipState(int id, int nextStateID, float delay)
        {
            _id = id;
            _nextStateID = nextStateID;
            _delay = delay;
        }

        //-------------------------------------
        // State Overriden Methods

        public override event ContextEventHandler<State> doneLoadingEvent;

        public override int ID
        {
            get
            {
                return _id;
            }
        }

        public override string Name
        {
            get
            {
                return "Delayed";
            }
        }

        public override bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
        }

        public override bool IsLoading
        {
            get
            {
                return false;
            }
        }

        protected override void OnLoad(State previousState)
        {
            _isLoaded = true;
            _currentProgress = 0;
            EventHelper.RaiseEvent(this, doneLoadingEvent);
        }

        protected override void OnUnload()
        {
            _isLoaded = false;
        }

        protected override void OnUpdate()
        {
            // Progress counts in units of _delay; with delay 0.5 and 0.02-second frames it gains
            // 0.04 per frame and reaches 1 after 25 frames.
            _currentProgress += Time.deltaTime / _delay;
            if (_currentProgress >= 1)
            {
                ParentStateMachine.SetState(_nextStateID);
            }
        }
    }
}
