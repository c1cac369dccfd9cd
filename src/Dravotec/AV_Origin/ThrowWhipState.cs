/*
 * A whip state that advances throw progress from 0 to 1 over a duration set when it loads, raising
 * OnProgressChangedEvent each update; WhipModel moves to Thrown when progress reaches 1. Duration
 * grows with distance to the model's CurrentTarget and shrinks with that target's
 * ThrowWhipSpeedModifier, and stays fixed for the whole throw.
 */
namespace Dravotec.AV_Origin
{
    using System;
    using UnityEngine;

    public class ThrowWhipState : State
    {
        const float _baseDuration = 0.2f;
        const float _durationPerUnit = 0.015f;

        private bool _isLoaded;
        private IWhipModel _model;

        private float _currentProgress;
        private float _duration = 1;

        //---------------------------------
        // State Public Methods

        public event EventHandler<ProgressEventArgs> OnProgressChangedEvent;

        public ThrowWhipState(IWhipModel model)
        {
            // Rejected here because every load and update reads the model.
            if(model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        //-------------------------------------
        // State Overriden Methods

        public override event ContextEventHandler<State> doneLoadingEvent;

        public override int ID
        {
            get
            {
                return WhipStateIDs.Throwing;
            }
        }

        public override string Name
        {
            get
            {
                return "Throw";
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

            if (_model.CurrentTarget != null)
            {
                // 0.2 seconds plus 0.015 per unit: a target 20 units away with modifier 1 takes
                // 0.5 seconds, and modifier 2 halves that to 0.25.
                _duration = (_baseDuration + _model.DistanceToTarget(_model.CurrentTarget.Position) * _durationPerUnit) / _model.CurrentTarget.ThrowWhipSpeedModifier;
            }
            else
            {
                // Zero duration makes the step in OnUpdate infinite, which Clamp01 turns into
                // progress 1 on the first update.
                _duration = 0;
            }

            EventHelper.RaiseEvent(this, doneLoadingEvent);
        }

        protected override void OnUnload()
        {
            _isLoaded = false;
        }

        protected override void OnUpdate()
        {
            _currentProgress = Mathf.Clamp01(_currentProgress + Time.deltaTime / _duration);
            EventHelper.RaiseEvent(this, OnProgressChangedEvent, new ProgressEventArgs(_currentProgress));
        }
    }
}
