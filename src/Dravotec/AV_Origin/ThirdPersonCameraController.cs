/*
 * Turns two named input axes into yaw and pitch changes for a ThirdPersonCamera each frame. When
 * UseInput is on, OnUpdate reads both axes and picks the processor that matches the current input
 * device. That processor reshapes the values in place, and the result is scaled by axis speed,
 * Sensitivity and frame time before it goes to AddYawPitch. This class never ticks the camera
 * itself, so the camera's own OnUpdate still has to be called separately.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ThirdPersonCameraController
    {
        private readonly ThirdPersonCamera _thirdPersonCamera;

        private readonly string _yawAxisInputName;
        private readonly string _pitchAxisInputName;
        private readonly float _yawAxisSpeed;
        private readonly float _pitchAxisSpeed;

        /// <summary>
        /// There is one processor per device kind. Both are built once and reused, so any state
        /// they keep carries over between frames.
        /// </summary>
        private readonly ICameraInputProcessor _mouseInputProcessor;
        private readonly ICameraInputProcessor _controllerInputProcessor;

        public ThirdPersonCameraController(ThirdPersonCamera thirdPersonCamera,
                                           string yawAxisInputName,
                                           string pitchAxisInputName,
                                           float yawAxisSpeed,
                                           float pitchAxisSpeed)
        {
            if (thirdPersonCamera == null)
            {
                throw new ArgumentNullException("thirdPersonCamera");
            }
            // Empty names are rejected as well as null ones, and both cases raise
            // ArgumentNullException.
            if (string.IsNullOrEmpty(yawAxisInputName))
            {
                throw new ArgumentNullException("yawAxisInputName");
            }
            if (string.IsNullOrEmpty(pitchAxisInputName))
            {
                throw new ArgumentNullException("pitchAxisInputName");
            }

            _thirdPersonCamera = thirdPersonCamera;

            _yawAxisInputName = yawAxisInputName;
            _pitchAxisInputName = pitchAxisInputName;
            _yawAxisSpeed = yawAxisSpeed;
            _pitchAxisSpeed = pitchAxisSpeed;

            UseInput = true;
            Sensitivity = 1f;

            _mouseInputProcessor = new DirectCameraInputProcessor(0.75f);
            _controllerInputProcessor = new ControllerCameraInputProcessor(1.5f, 1.0f, 1.0f, 0.25f);
        }

        #region Public properties

        /// <summary>
        /// Use it to disable input from this script, if you want to add your own elsewhere.
        /// </summary>
        public bool UseInput { get; set; }

        /// <summary>
        /// Used to multiply all camera movement with some value. Higher value will cause more movement.
        /// Default 1.
        /// </summary>
        public float Sensitivity { get; set; }

        #endregion

        /// <summary>
        /// Call this before the camera's own OnUpdate in the same frame if the new yaw and pitch
        /// should show that frame; otherwise they appear a frame later.
        /// </summary>
        public void OnUpdate()
        {
            if (UseInput)
            {
                ProcessInput();
            }
        }

        private void ProcessInput()
        {
            float axisX = InputCacher.GetAxis(_yawAxisInputName);
            float axisY = InputCacher.GetAxis(_pitchAxisInputName);

            ICameraInputProcessor processor = GetInputProcessor();
            // The processor may rewrite both axis values through the ref parameters, so the
            // scaling below works on its output, not on the raw reading.
            processor.ProcessInput(Time.deltaTime, ref axisX, ref axisY);

            // Example: a processed axis of 0.5 with axis speed 180, Sensitivity 1 and a 0.02 s
            // frame gives 1.8 degrees of yaw. Any nonzero delta also restarts the camera's idle
            // timer, which later lets the follow camera swing back.
            _thirdPersonCamera.AddYawPitch(axisX*_yawAxisSpeed*Sensitivity*Time.deltaTime,
                                                axisY*_pitchAxisSpeed*Sensitivity*Time.deltaTime);
        }

        private ICameraInputProcessor GetInputProcessor()
        {
            switch (InputController.CurrentInputState)
            {
                case InputController.EInputState.MouseKeyboard:
                    return _mouseInputProcessor;
                case InputController.EInputState.GamePad:
                    return _controllerInputProcessor;
                // Any other input state throws, so each new EInputState value needs its own case
                // here.
                default:
                    throw new NotImplementedException("Unsupported input type: " + InputController.CurrentInputState.ToString());
            }
        }
    }
}
