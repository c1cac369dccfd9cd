using UnityEngine;

using Dravotec.Common;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A free-flying camera driven by input axes, with an adjustable movement speed.
    /// </summary>
    public class FlyCamera : MonoBehaviour
    {
        private const string _forwardMovementInputAxis = "FlyMovementZ";
        private const string _sideMovementInputAxis = "FlyMovementX";
        private const string _horizontalRotateInputAxis = "FlyRotationX";
        private const string _verticalRotateInputAxis = "FlyRotationY";
        private const string _changeSpeedInputAxis = "FlyChangeSpeed";
        private const string _lockAxisInputButtonName = "FlyCamLockAxis";

        /// <summary>
        /// Transform that will be moved.
        /// </summary>
        [SerializeField]
        [Header("Components")]
        protected Transform _transformToMove;

        /// <summary>
        /// The speed with which the camera will rotate.
        /// </summary>
        [Header("Settings")]
        [SerializeField]
        private float _lookSpeed = 60.0f;

        /// <summary>
        /// The speed which the camera will move.
        /// </summary>
        [SerializeField]
        private float _moveSpeed = 5.0f;

        /// <summary>
        /// How fast the acceleration is when holding down the modifier key.
        /// </summary>
        [SerializeField]
        private float _increaseSpeedModifier = 4.0f;

        /// <summary>
        /// How fast the deceleration is when holding down the modifier key.
        /// </summary>
        [SerializeField]
        private float _decreaseSpeedModifier = 0.75f;

        /// <summary>
        /// Gets whether the 'FlyCamera' is enabled.
        /// </summary>
        protected virtual bool IsEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Gets whether the FlyCamera has camera movement enabled.
        /// </summary>
        protected virtual bool HasCameraMovement
        {
            get { return true; }
        }

        /// <summary>
        /// Gets whether the y axis should be inverted for looking.
        /// </summary>
        protected virtual bool InvertY
        {
            get { return false; }
        }

        /// <summary>
        /// MonoBehaviour Method: Awake
        /// </summary>
        protected virtual void Awake()
        {
            
        }

        /// <summary>
        /// MonoBehaviour Method
        /// </summary>
        protected virtual void Update()
        {
            if (!IsEnabled)
            {
                return;
            }

            if (HasCameraMovement)
            {
                // Holds per-frame distance, already scaled by deltaTime, so movement stays
                // frame-rate independent.
                float modifiedMoveSpeed = GetModifiedSpeed(_moveSpeed);
                
                float forwardMovement = InputCacher.GetAxis(_forwardMovementInputAxis);
                float sideMovement = InputCacher.GetAxis(_sideMovementInputAxis);
                // While the lock-axis button is held, the forward input moves along the
                // transform's up vector instead of its forward vector.
                Vector3 forward = InputCacher.GetButton(_lockAxisInputButtonName, false) ? _transformToMove.up : _transformToMove.forward;
                
      
                // move the game object
                _transformToMove.position += (forward * forwardMovement * modifiedMoveSpeed) + (_transformToMove.right * sideMovement * modifiedMoveSpeed);
                

                // Look input is applied as degrees per second. With 60 degrees per second and a
                // 0.016 s frame, full axis input turns about 0.96 degrees.
                float modifiedLookSpeed = _lookSpeed * Time.deltaTime;
                float horisontalRotation = InputCacher.GetAxis(_horizontalRotateInputAxis);
                float verticalRotation = (InvertY ? -1 : 1) * InputCacher.GetAxis(_verticalRotateInputAxis);
                
                // Yaw about world up is applied first, then pitch about local right, both rebuilt
                // from the current Euler angles. This means roll is always discarded, and the
                // camera cannot tilt sideways.
                _transformToMove.rotation = Quaternion.AngleAxis((_transformToMove.eulerAngles.y + modifiedLookSpeed * horisontalRotation), Vector3.up) * Quaternion.AngleAxis((_transformToMove.eulerAngles.x + modifiedLookSpeed * -verticalRotation), Vector3.right);
            }
        }

        /// <summary>
        /// Applies the speed from the input manager.
        /// </summary>
        /// <param name="speed">The speed to apply speed modifications to.</param>
        protected float GetModifiedSpeed(float speed)
        {
            // Uses a positive axis value with the increase modifier and a negative value with the
            // decrease modifier. With speed 5, an axis of 1 gives 5 + 1*4*5 = 25 units/s. An axis
            // of -1 gives 5 - 0.75*5 = 1.25 units/s.
            float modifiedSpeed = speed * Time.deltaTime;

            float changeSpeedValue = InputCacher.GetAxis(_changeSpeedInputAxis);
            // A decrease modifier of 1 or more would make the speed zero or reverse at a full
            // negative axis.
            modifiedSpeed += changeSpeedValue * (changeSpeedValue > 0 ? _increaseSpeedModifier : _decreaseSpeedModifier) * speed * Time.deltaTime;

            return modifiedSpeed;
        }
    }
}
