using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Runs one camera blend at a time: it blends in over the given time, holds, and blends out
    /// again when asked. Player input is blocked while the current blender blocks input.
    /// </summary>
    public class CameraBlendSystem : IDisposable
    {
        private readonly PlayerController _playerController;

        private float _enterTime;
        private float _exitTime;
        private bool _isEnterCompleted;
        private bool _isExitPending;

        public CameraBlendSystem(PlayerController playerController)
        {
            if (playerController == null)
            {
                throw new ArgumentNullException("playerController");
            }

            _playerController = playerController;
            _playerController.AddInputBlocker(IsBlendBlockingInput);
        }

        public event EventHandler<EventArgs> OnBlendStartedEvent;
        public event EventHandler<EventArgs> OnBlendStoppedEvent;
        public event EventHandler<EventArgs> OnEnterBlendCompletedEvent;

        public bool HasCameraBlender { get { return CameraBlender != null; } }

        public CameraBlender CameraBlender { get; private set; }

        /// <summary>
        /// 0 at the gameplay camera, 1 at the blender's target camera.
        /// </summary>
        public float CurrentBlendFraction { get; private set; }

        /// <summary>
        /// A blend in progress is stopped first, and the new one starts from where the camera is
        /// then. A time of 0 or less reaches the target at once.
        /// </summary>
        public void BlendCamera(CameraBlender cameraBlender, float time)
        {
            if (cameraBlender == null)
            {
                throw new ArgumentNullException("cameraBlender");
            }

            if (HasCameraBlender)
            {
                StopBlend();
            }

            CameraBlender = cameraBlender;
            CurrentBlendFraction = 0f;
            _enterTime = time;
            _isEnterCompleted = false;
            _isExitPending = false;
            CameraBlender.StartBlend();

            EventHelper.RaiseEvent(this, OnBlendStartedEvent, EventArgs.Empty);

            if (time <= 0f)
            {
                SetBlendFraction(1f);
            }
        }

        /// <summary>
        /// Blends back to the gameplay camera over the given time. Unless instant, an exit asked for
        /// while still blending in waits until the target is reached.
        /// </summary>
        public void ExitBlend(float time, bool instant)
        {
            if (!HasCameraBlender)
            {
                return;
            }

            _exitTime = time;

            if (instant || _isEnterCompleted)
            {
                StartExit();
            }
            else
            {
                _isExitPending = true;
            }
        }

        public void OnUpdate()
        {
            if (!HasCameraBlender)
            {
                return;
            }

            if (CameraBlender.IsExiting)
            {
                SetBlendFraction(CurrentBlendFraction - Time.deltaTime / _exitTime);
            }
            else
            {
                SetBlendFraction(_isEnterCompleted ? 1f : CurrentBlendFraction + Time.deltaTime / _enterTime);
            }
        }

        public void Dispose()
        {
            _playerController.RemoveInputBlocker(IsBlendBlockingInput);
            CameraBlender = null;
        }

        private void StartExit()
        {
            _isExitPending = false;
            CameraBlender.StartExit();

            if (_exitTime <= 0f)
            {
                SetBlendFraction(0f);
            }
        }

        private void SetBlendFraction(float fraction)
        {
            CurrentBlendFraction = Mathf.Clamp01(fraction);
            CameraBlender.Blend(CurrentBlendFraction);

            if (CameraBlender.IsExiting)
            {
                if (CurrentBlendFraction <= 0f)
                {
                    StopBlend();
                }
            }
            else if (!_isEnterCompleted && CurrentBlendFraction >= 1f)
            {
                _isEnterCompleted = true;
                EventHelper.RaiseEvent(this, OnEnterBlendCompletedEvent, EventArgs.Empty);

                if (_isExitPending && HasCameraBlender)
                {
                    StartExit();
                }
            }
        }

        private void StopBlend()
        {
            CameraBlender = null;
            CurrentBlendFraction = 0f;
            _isEnterCompleted = false;
            _isExitPending = false;

            EventHelper.RaiseEvent(this, OnBlendStoppedEvent, EventArgs.Empty);
        }

        private bool IsBlendBlockingInput()
        {
            return HasCameraBlender && CameraBlender.BlocksInput;
        }
    }
}
