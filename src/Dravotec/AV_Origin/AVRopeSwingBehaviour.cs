/*
 * Drives the player avatar while it hangs from a rope tether. Each frame, Update turns
 * camera-relative stick input into the rope avatar's acceleration and lets the release button
 * detach. LateUpdate then turns the avatar to face along the swing and sets the swing sounds from
 * its speed. AttachToTether and DetachFromTether pass velocity between the character motion system
 * and the rope avatar, shrink and restore the CharacterController height, and start a timed
 * rotation blend that UpdateRopeBlend advances. Whip events also end a swing: a throw while
 * attached detaches, and so does a whip return, which is subscribed only while attached.
 */
using System;
using UnityEngine;
using Dravotec.Common;
using Dravotec.Common.RopeSwing;

namespace Dravotec.AV_Origin
{
    public class AVRopeSwingBehaviour : RopeSwingBehaviour
    {
        /// <summary>
        /// Names read through InputCacher: the X axis pushes along camera right and the Z axis
        /// along camera forward.
        /// </summary>
        private const string _ropeSwingXAxisName = "MovementX";
        private const string _ropeSwingZAxisName = "MovementZ";
        private const string _releaseRopeSwingInputName = "ReleaseRopeSwing";

        [SerializeField]
        [Header("AV Rope Swing Settings")]
        [Header("Components")] private Animator _avatarAnimator;
        [SerializeField] private CharacterMotionSystemBehaviour _motionSystem;
        [SerializeField] private CharacterController _characterController;
        [Header("Audio"), SerializeField] private AudioSource _audioSourceSwingCreak;
        [SerializeField] private AudioSource _audioSourceSwingLoop;

        private PlayerController _playerController;
        private IWhipModel _whipModel;
        private IWhipController _whipController;
        /// <summary>
        /// Height saved at attach so detach can undo the 75% shrink.
        /// </summary>
        private float _oldCharacterControllerHeight;
        /// <summary>
        /// Avatar speed from the previous LateUpdate, used by PlaySwingAudio to tell whether the
        /// swing is speeding up.
        /// </summary>
        private float _swingSpeed;

        #region Controls

        [Header("Controls"), SerializeField]
        protected float _avatarControlForceMagnitude = 1f;

        [SerializeField] protected float _avatarSideControlForceMagnitude = 1f;

        #endregion

        #region Transitions

        [SerializeField]
        [Header("Transitions")]
        private float _ropeEnterExitBlendTime = 1f;

        [SerializeField] private float _enterRopeSwingVelocityMultiplier = 1f;
        /// <summary>
        /// Added after the player's vertical velocity has been forced downward at attach.
        /// </summary>
        [SerializeField] private Vector3 _extraEnterWorldVelocity = new Vector3(0, -4f, 0);
        [SerializeField] private float _exitRopeSwingVelocityMultiplier = 2f;
        [SerializeField] private Vector3 _extraReleaseWorldVelocity = new Vector3(0, 4f, 0);
        [SerializeField] private float _extraReleaseForwardVelocity = 6f;

        [SerializeField] [Header("Other")] private float _ropeRotationSpeedModifier = 10f;

        /// <summary>
        /// Snapshot taken in Update after base.Update; UpdateAvatarRotation turns from this value.
        /// </summary>
        private Quaternion _avatarRotation;

        private bool _isBlendingToRope = false;
        private bool _isBlendingFromRope = false;
        /// <summary>
        /// Runs from 0 to 1; each attach or detach resets it to 0.
        /// </summary>
        private float _currentBlendProgress;
        /// <summary>
        /// Rotation at the moment of attach or detach, used as the fixed start of the blend slerp.
        /// </summary>
        private Quaternion _cachedRotation;
        /// <summary>
        /// Side axis, perpendicular to the swing plane, computed once at attach and used while
        /// blending onto the rope.
        /// </summary>
        private Vector3 _cachedOnRopeSide;

        #endregion

        /// <summary>
        /// Set when a whip throw causes the detach, so that DetachFromTether does not recall the
        /// whip.
        /// </summary>
        private bool _isThrownWhileOnRope;

        protected override void Awake()
        {
            base.Awake();
        }

        private void Start()
        {
            // Runs once gameplay starts. Until it does, _playerController stays null, so Update
            // applies no steering input.
            GameBehaviour.SubscribeGameplayStartedEvent(g =>
            {
                _playerController = g.GameplayBehaviour.playerController;
                _playerController.AddMotionControllerInputBlocker(IsInputBlocking);

                _whipModel = g.WhipBehaviour.WhipModel;
                _whipModel.OnBeginThrowEvent += HandleBeginWhipThrowEvent;

                _whipController = g.WhipBehaviour.WhipController;
            });
        }

        protected override IRopeSwingAvatar CreateRopeSwingAvatar()
        {
            return new CharacterControllerRopeSwingAvatar(_avatarTransform, _characterController);
        }

        /// <summary>
        /// The null checks cover destruction before the gameplay-started callback has run.
        /// </summary>
        private void OnDestroy()
        {
            if (_playerController != null)
                _playerController.RemoveMotionControllerInputBlocker(IsInputBlocking);

            if (_whipModel != null)
                _whipModel.OnBeginThrowEvent -= HandleBeginWhipThrowEvent;
        }

        protected override void Update()
        {
            base.Update();

            if (_ropeSwingController.IsAttachedToTetherPoint)
            {
                _avatarRotation = _ropeSwingController.Avatar.Rotation;
                // Steering and release work only while player input is not blocked. Otherwise the
                // avatar keeps the last acceleration it was given.
                if (_playerController != null && !_playerController.IsPlayerInputBlocked)
                {
                    _ropeSwingController.Avatar.Acceleration = GetAvatarAcceleration();

                    if (InputCacher.GetButtonDown(_releaseRopeSwingInputName))
                        DetachFromTether();
                }
            }
        }

        private void LateUpdate()
        {
            if (_ropeSwingController.IsAttachedToTetherPoint)
            {
                // If a blend is active, UpdateRopeBlend runs after this, so its slerp overrides
                // the swing-facing rotation for that frame.
                UpdateAvatarRotation();

                PlaySwingAudio();
            }

            if (_isBlendingToRope || _isBlendingFromRope)
                UpdateRopeBlend();
        }

        private void UpdateAvatarRotation()
        {
            // Points from the avatar up to the tether and becomes the avatar's up axis.
            var tetherToAvatarDirection = _ropeSwingController.TetherPoint.Position -
                                          _ropeSwingController.Avatar.Position;

            var velocity = _ropeSwingController.Avatar.Velocity;
            var cameraForward = Camera.main.transform.forward;

            var velocityDotForward = Vector3.Dot(velocity.normalized, cameraForward);
            // Weight toward facing along the velocity. For example, moving straight along the
            // camera view at 5 units/s gives |dot| 1 × 0.5 = 0.5. Moving sideways to the camera
            // gives 0, so the avatar keeps facing camera forward.
            var dotModifier = Mathf.Abs(velocityDotForward) * Mathf.Clamp01(_ropeSwingController.Avatar.Velocity.magnitude / 10);
            
            // The sign flips the velocity when the avatar swings toward the camera, so the blended
            // forward still points away from it.
            var forwardTetherToAvatarVelocity = Vector3.Slerp(cameraForward,Mathf.Sign(velocityDotForward) * velocity, dotModifier);

            // The double cross product projects the chosen forward onto the plane perpendicular to
            // the rope, so forward and up stay orthogonal.
            var tangentTLRTA = Vector3.Cross(tetherToAvatarDirection, forwardTetherToAvatarVelocity);
            var newForward = Vector3.Cross(tangentTLRTA, tetherToAvatarDirection);

            var targetRotation = Quaternion.LookRotation(newForward, tetherToAvatarDirection);

            var rotation = _avatarRotation;

            var angle = Quaternion.Angle(targetRotation, rotation);
            // Turn rate in degrees per second, growing with speed squared and with the remaining
            // angle. At speed 4, angle 90 and modifier 10 it is 16 × 0.5 × 10 = 80. The floor of
            // 20 keeps slow swings turning.
            var angleDamping = _ropeSwingController.Avatar.Velocity.magnitude * _ropeSwingController.Avatar.Velocity.magnitude * (angle / 180) * _ropeRotationSpeedModifier;
            angleDamping = Mathf.Max(20, angleDamping);

            rotation = Quaternion.RotateTowards(rotation, targetRotation, angleDamping * Time.deltaTime);
            _ropeSwingController.Avatar.Rotation = rotation;
        }

        private Vector3 GetAvatarAcceleration()
        {
            // Without a main camera it returns zero, which also drops the base acceleration and
            // leaves the animator parameter as it was.
            if (Camera.main == null)
                return Vector3.zero;

            var sideControlForce = Vector3.zero;
            var x = InputCacher.GetAxis(_ropeSwingXAxisName);
            var z = InputCacher.GetAxis(_ropeSwingZAxisName);
            sideControlForce += Camera.main.transform.right * x * _avatarSideControlForceMagnitude;
            sideControlForce += Camera.main.transform.forward * z * _avatarControlForceMagnitude;

            // Drives the push animation from total stick deflection. For example, x 0.6 and z 0.7
            // give 1.3, which is clamped to 1.
            _avatarAnimator.SetFloat("SwingPush", Mathf.Clamp01(Mathf.Abs(x) + Mathf.Abs(z)));

            return _avatarBaseAcceleration + sideControlForce;
        }

        private void UpdateRopeBlend()
        {
            // Advances by deltaTime over the blend time. With the default of 1 s at 60 fps the
            // blend takes about 60 frames.
            _currentBlendProgress = Mathf.Clamp01(_currentBlendProgress + Time.deltaTime / _ropeEnterExitBlendTime);

            // The slerp starts from the cached rotation, not the current one, so rising progress
            // gives a steady blend from the attach or detach pose.
            var oldRotation = _cachedRotation;
            Quaternion newRotation;

            if (_isBlendingToRope)
            {
                var tetherToAvatarDirection = _ropeSwingController.TetherPoint.Position -
                                              _ropeSwingController.Avatar.Position;
                // Target on the rope: forward is perpendicular to both the cached side axis and
                // the rope, and up lies along the rope.
                var tangentTLRTA = Vector3.Cross(_cachedOnRopeSide, tetherToAvatarDirection);
                newRotation = Quaternion.LookRotation(tangentTLRTA, tetherToAvatarDirection);
            }
            else
            {
                // Target off the rope: the cached forward flattened to horizontal, with world up,
                // so the avatar ends upright.
                var forward = _cachedRotation * Vector3.forward;
                forward.y = 0;
                newRotation = Quaternion.LookRotation(forward, Vector3.up);
            }

            _ropeSwingController.Avatar.Rotation = Quaternion.Slerp(oldRotation, newRotation, _currentBlendProgress);

            // Clearing both flags stops LateUpdate from calling this again.
            if (_currentBlendProgress >= 1f)
            {
                _isBlendingToRope = false;
                _isBlendingFromRope = false;
            }
        }

        #region Attach/Detach

        public override void AttachToTether(IRopeSwingTetherPoint tetherPoint, float maxRopeLength)
        {
            // The base attach runs first, so TetherPoint, Avatar and TargetRopeLength are in place
            // for the reads below.
            base.AttachToTether(tetherPoint, maxRopeLength);

            // Sets acceleration at once so the first swing frame already has gravity and input.
            _ropeSwingController.Avatar.Acceleration = GetAvatarAcceleration();

            // Entry velocity example: smooth velocity (3, 2, 0) with multiplier 1 becomes (3, −2,
            // 0) + (0, −4, 0) = (3, −6, 0). The vertical part always points down.
            var playerVelocity = _motionSystem.CharacterMotionSystem.SmoothVelocity * _enterRopeSwingVelocityMultiplier;
            _ropeSwingController.Avatar.SetStartVelocity(new Vector3(playerVelocity.x,
                -Mathf.Abs(playerVelocity.y), playerVelocity.z) + _extraEnterWorldVelocity);


            _oldCharacterControllerHeight = _characterController.height;
            _characterController.height *= 0.75f;

            _isBlendingToRope = true;
            _isBlendingFromRope = false;
            _currentBlendProgress = 0f;
            _isThrownWhileOnRope = false;

            _cachedRotation = _ropeSwingController.Avatar.Rotation;
            var tetherToAvatarDirection = _ropeSwingController.TetherPoint.Position -
                                          _ropeSwingController.Avatar.Position;
            // Offset of the avatar from the point that lies the target rope length straight below
            // the tether. Crossing it with the rope direction gives the side axis.
            var tetherAvatarProjectedPoint = _ropeSwingController.Avatar.Position - _ropeSwingController.TetherPoint.Position -
                                 new Vector3(0, -_ropeSwingController.TargetRopeLength, 0);
            _cachedOnRopeSide = Vector3.Cross(tetherAvatarProjectedPoint, tetherToAvatarDirection);

            // Subscribed only while attached. DetachFromTether removes it.
            _whipModel.OnBeginReturnEvent += HandleReturningWhipEvent;
        }

        public override void DetachFromTether()
        {
            // Exit velocity is read from the rope avatar before the base detach runs. Example:
            // rope velocity (5, 1, 0) × 2 + (0, 4, 0) + horizontal facing (1, 0, 0) × 6 = (16, 6,
            // 0).
            _motionSystem.CharacterMotionSystem.SetVelocity(_ropeSwingController.Avatar.Velocity *
                                                            _exitRopeSwingVelocityMultiplier +
                                                            _extraReleaseWorldVelocity +
                                                            new Vector3(_avatarTransform.forward.x, 0,
                                                                _avatarTransform.forward.z).normalized *
                                                            _extraReleaseForwardVelocity
            );

            base.DetachFromTether();

            _characterController.height = _oldCharacterControllerHeight;

            _isBlendingToRope = false;
            _isBlendingFromRope = true;
            _currentBlendProgress = 0f;

            // Cached after the base detach, as the start of the blend back to upright.
            _cachedRotation = _ropeSwingController.Avatar.Rotation;

            _whipModel.OnBeginReturnEvent -= HandleReturningWhipEvent;

            // If the player hasn't thrown their whip, retract it
            if (!_isThrownWhileOnRope)
            {
                // A return is requested only when the whip is not already back.
                if (!_whipController.IsReturned)
                    _whipController.Return();
            }
            // Only the loop is stopped; a creak that is playing is left to finish.
            _audioSourceSwingLoop.Stop();
        }
        #endregion

        private void PlaySwingAudio()
        {
            var oldswingSpeed = _swingSpeed;
            _swingSpeed = _ropeSwingController.Avatar.Velocity.magnitude;
            // A creak starts only when speed rose since the last frame and no creak is playing.
            // _swingSpeed carries over between swings.
            var diff = (_swingSpeed - oldswingSpeed);
            if (diff > 0 && !_audioSourceSwingCreak.isPlaying)
                _audioSourceSwingCreak.Play();
            if (!_audioSourceSwingLoop.isPlaying)
                _audioSourceSwingLoop.Play();

            // Volume scales with speed: 5 units/s gives 0.5, and the volume reaches full at 10
            // units/s.
            _audioSourceSwingCreak.volume = _swingSpeed/10;
            _audioSourceSwingLoop.volume = _swingSpeed/10;
        }

        private bool IsInputBlocking()
        {
            // Movement input is unblocked only when the rope controller exists and is detached. A
            // null controller counts as blocking.
            if (_ropeSwingController != null && !_ropeSwingController.IsAttachedToTetherPoint) return false;
            return true;
        }

        private void HandleReturningWhipEvent(object sender, EventArgs e)
        {
            // The check skips return events that arrive after the swing has already ended.
            if (_ropeSwingController.IsAttachedToTetherPoint)
                DetachFromTether();
        }

        private void HandleBeginWhipThrowEvent(object sender, EventArgs e)
        {
            if (_ropeSwingController.IsAttachedToTetherPoint)
            {
                // The flag is set before DetachFromTether runs so that the thrown whip is not
                // recalled.
                _isThrownWhileOnRope = true;
                DetachFromTether();
            }
        }
    }
}
