/*
 * A whip state that advances a 0-to-1 return progress at a fixed 100 units per second and reports
 * it through OnProgressChangedEvent on every update; WhipModel switches to Returned once progress
 * reaches 1. Distance is measured each frame from the whip base to the model's LastTarget, so
 * LastTarget must be non-null while this state updates.
 */
namespace Dravotec.AV_Origin
{
    using System;
    using UnityEngine;

    public class ReturnWhipState : State
    {
        const float _returnSpeedPerSecond = 100.0f;

        private bool _isLoaded;

        private IWhipModel _model;
        private float _currentProgress;

        //---------------------------------
        // State Public Methods

        public event EventHandler<ProgressEventArgs> OnProgressChangedEvent;

        public ReturnWhipState(IWhipModel model)
        {
            _model = model;
        }

        //-------------------------------------
        // State Overriden Methods

        public override event ContextEventHandler<State> doneLoadingEvent;

        public override int ID
        {
            get
            {
                return WhipStateIDs.Returning;
            }
        }

        public override string Name
        {
            get
            {
                return "Return";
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
            float fillDistance = _model.DistanceToTarget(_model.LastTarget.Position);
            // Keeping progress as a fraction and re-deriving distance lets the target or base move
            // mid-return; fill 20, progress 0 and delta 0.05 leave 15 and give progress 0.25.
            float leftDistance = fillDistance * (1.0f - _currentProgress);
            float nextLeftDistance = Mathf.Max(0.0f, leftDistance - _returnSpeedPerSecond * Time.deltaTime);
            // A zero distance yields progress 1 at once.
            _currentProgress = 1.0f - (fillDistance <= 0 ? 0 : Mathf.Clamp01(nextLeftDistance / fillDistance));
            EventHelper.RaiseEvent(this, OnProgressChangedEvent, new ProgressEventArgs(_currentProgress));
        }
    }
}
