/*
 * Command that blends the view from the third-person camera to _toCamera, holds it, then blends
 * back. Start builds a CameraBlender once gameplay starts, and DoExecute hands it to the shared
 * camera blend system. When the enter blend completes, Update counts the display time and requests
 * the exit once that time has passed. LateUpdate turns the camera toward an optional focus point
 * while this blender is the active one.
 */
using UnityEngine;
using System;

namespace Dravotec.AV_Origin
{
    public class BlendCameraCommandBehaviour : CommandBehaviour
    {
        [Header("Settings")]
        [SerializeField]
        private bool _blocksInput = true;
        [SerializeField]
        private bool _showBlackBars = true;
        /// <summary>
        /// Passed as-is to LookAtTarget and LerpFromTargetToOrigin, limited to 0–1 in the
        /// inspector.
        /// </summary>
        [Range(0.0f, 1.0f)]
        [SerializeField]
        private float _focusFraction = 1f;
        [SerializeField]
        private bool _hasExitTime = true;
        [SerializeField]
        private bool _smoothCameraTransition = true;
        [SerializeField]
        private float _transitionToTime = 2;
        [SerializeField]
        private float _transitionFromTime = 2;
        /// <summary>
        /// Seconds to hold the blended view before exiting; only used when _hasExitTime is set.
        /// </summary>
        [SerializeField]
        private float _displayTime = 5;
        [SerializeField]
        Camera _toCamera = null;
        /// <summary>
        /// Seconds after execution before focusing starts; 0 focuses from the first frame.
        /// </summary>
        [SerializeField]
        private float _delayFocusTime;
        [SerializeField]
        private Transform _focusPoint = null;
        [SerializeField]
        private Transform _depthOfFieldFocusPoint = null;
        [SerializeField]
        GameObject _transitionHelperObject = null;
        [SerializeField]
        GameObject _transitionHelperObject1 = null;
        [SerializeField]
        Camera _overrideFromCamera = null;

        private CameraBlendSystem _cameraBlendSystem;
        private CameraBlender _cameraBlender;
        /// <summary>
        /// Runs from 0 to just past 1 over _displayTime seconds; once it is past 1, the exit is
        /// requested.
        /// </summary>
        private float _currentDisplayFraction;
        /// <summary>
        /// Seconds since the last execution, accumulated in LateUpdate while the blend is not
        /// exiting.
        /// </summary>
        private float _delayedFocusTime;
        private bool _isDisplaying;

        private void Awake()
        {
            // The target camera starts disabled, so it does not render on its own before a blend
            // uses it.
            _toCamera.enabled = false;
        }

        protected override void Start()
        {
            base.Start();
            GameBehaviour.SubscribeGameplayStartedEvent(delegate (GameState gameState)
            {
                _cameraBlendSystem = gameState.GameplayBehaviour.cameraBlendSystem;
                _cameraBlender = new CameraBlender(gameState.ThirdPersonCamera.Camera, gameState.ThirdPersonCamera.CameraTransform, _toCamera, _blocksInput, _showBlackBars, _depthOfFieldFocusPoint, _smoothCameraTransition, _transitionHelperObject == null ? null : _transitionHelperObject.transform, _transitionHelperObject1 == null ? null : _transitionHelperObject1.transform, _overrideFromCamera);
            });
        }

        protected override void DoExecute()
        {
            // Resets the display and focus timers so a repeated execution starts fresh; both
            // handlers unsubscribe themselves when they fire.
            _isDisplaying = false;
            _delayedFocusTime = 0;
            _cameraBlendSystem.OnEnterBlendCompletedEvent += HandleEnterBlendCompletedEvent;
            _cameraBlendSystem.BlendCamera(_cameraBlender, _transitionToTime);
            _cameraBlendSystem.OnBlendStoppedEvent += HandleBlendStoppedEvent;
        }

        private void Update()
        {
            if (this._isDisplaying && _hasExitTime)
            {
                // With _displayTime 5 at 60 fps, each frame adds about 0.0033, so the fraction
                // passes 1 after roughly 300 frames, or 5 seconds.
                this._currentDisplayFraction += Time.deltaTime / this._displayTime;
                if (this._currentDisplayFraction > 1f)
                {
                    // The exit is requested only if the blend system still holds this blender, so
                    // a blend started by another command is not cut short.
                    if (this._cameraBlendSystem.CameraBlender == this._cameraBlender)
                    {
                        this._cameraBlendSystem.ExitBlend(this._transitionFromTime, true);
                    }
                    this._isDisplaying = false;
                }
            }
        }
        
        private void LateUpdate()
        {
            if (this._cameraBlendSystem != null && this._cameraBlendSystem.CameraBlender == this._cameraBlender && this._focusPoint != null) 
            {
                if (this._cameraBlender.IsExiting) 
                {
                    this._cameraBlender.LerpFromTargetToOrigin(this._focusPoint, this._focusFraction, this._cameraBlendSystem.CurrentBlendFraction);
                }
                else 
                {
                    this._delayedFocusTime += Time.deltaTime;
                    // With a 0.5 s delay: at 0.3 s frac is -0.2 and nothing happens; at 0.9 s it
                    // is 0.4; from 1.5 s it is held at 1. Focus therefore ramps in over one second
                    // after the delay.
                    float frac = this._delayedFocusTime - this._delayFocusTime;
                    if (frac > 1.0f || this._delayFocusTime == 0.0f) 
                    {
                        frac = 1.0f;
                    }

                    if (frac >= 0.0f) 
                    {
                        // The ramp is scaled by the blend progress, so focus never runs ahead of
                        // the camera move.
                        float focusFraction = this._cameraBlendSystem.CurrentBlendFraction * frac;
                        _cameraBlender.LookAtTarget(this._focusPoint, this._focusFraction, focusFraction);
                    }
                }
            }
        }

        private void HandleEnterBlendCompletedEvent(object sender, EventArgs e)
        {
            _cameraBlendSystem.OnEnterBlendCompletedEvent -= HandleEnterBlendCompletedEvent;
            _isDisplaying = true;
            _currentDisplayFraction = 0f;
        }

        private void HandleBlendStoppedEvent(object sender, EventArgs e)
        {
            // Clearing _focusPoint stops LateUpdate steering; it is not set again, so later
            // executions blend without focusing.
            _cameraBlendSystem.OnBlendStoppedEvent -= HandleBlendStoppedEvent;
            _isDisplaying = false;
            _focusPoint = null;
        }

        private void OnDrawGizmosSelected()
        {
            if (this._toCamera == null)
            {
                return;
            }
            if (this._transitionHelperObject == null)
            {
                return;
            }

            // Draws 40 line segments per child transform; with no children, nothing is drawn.
            int positionCount = this.transform.childCount * 40;
            Vector3 position = transform.position;

            for (int i = 1; i <= positionCount; i++)
            {
                float t = (float)i / (float)positionCount;
                Vector3 newPosition;
                // Without a second helper the preview curve uses three points; with one it uses
                // four, always running from this transform to _toCamera.
                if(this._transitionHelperObject1 == null)
                {
                    newPosition = BezierCurve.InterpolatePosition(t, this.transform.position, this._transitionHelperObject.transform.position, this._toCamera.transform.position);
                } else
                {
                    newPosition = BezierCurve.InterpolatePosition(t, this.transform.position, this._transitionHelperObject.transform.position, this._transitionHelperObject1.transform.position, this._toCamera.transform.position);
                }
                Gizmos.color = new Color(255, 0, 0, 1);
                Gizmos.DrawLine(position, newPosition);
                position = newPosition;
            }
        }
    }
}
