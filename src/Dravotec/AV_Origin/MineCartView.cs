/*
 * Drives the mine cart's visuals from its vehicle state each frame: a sway hinge rotation and two
 * blend shapes follow the side slant, and while the player rides, the camera field of view follows
 * speed and the character animator gets lean and crouch values. VehicleView supplies the vehicle
 * references and calls Initialize, OnEnter and OnExit; OnEnter stores the camera's field of view
 * and OnExit puts it back.
 */
namespace Dravotec.AV_Origin
{
    using UnityEngine;

    public class MineCartView : VehicleView
    {
        const float _maxSlantAngle = 10.0f;

        [SerializeField]
        Transform _swayHinge = null;

        [SerializeField]
        SkinnedMeshRenderer skinnedMeshRenderer = null;

        MineCartVehicle _mineCart = null;
        ThirdPersonCameraBehaviour _thirdPersonCamera = null;
        Animator _animator = null;
        float _defaultFOV = 0;

        [SerializeField]
        float _fullSpeedFOV = 70.0f;

        [SerializeField]
        bool _enableSideSlant = true;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Initialize(GameState gameState)
        {
            _mineCart = _vehicle as MineCartVehicle;
            _thirdPersonCamera = gameState.ThirdPersonCamera;
            _animator = gameState.MainCharacterAnimator;
        }

        void LateUpdate()
        {
            // _vehicleSystem is set only when VehicleView's gameplay-started callback runs, so
            // nothing here runs before Initialize.
            if (_vehicleSystem != null)
            {
                if (_enableSideSlant)
                {
                    _swayHinge.localEulerAngles = new Vector3(0.0f, 270.0f - ConvertSlantToRotation(_mineCart.SideSlant), 270.0f);

                    // InverseLerp clamps and maps slant -1, 0, 1 to 0, 50, 100; the two shapes get
                    // complementary weights that always sum to 100.
                    float blendShapeAmount = Mathf.InverseLerp(-1, 1, _mineCart.SideSlant) * 100;

                    skinnedMeshRenderer.SetBlendShapeWeight(0, blendShapeAmount);
                    skinnedMeshRenderer.SetBlendShapeWeight(1, 100 - blendShapeAmount);
                }

                if (IsInVehicle)
                {
                    // Mathf.Lerp clamps the speed ratio; default 60, full-speed 70 and half of
                    // MaxVelocity give 65.
                    _thirdPersonCamera.Camera.fieldOfView = Mathf.Lerp(_defaultFOV, _fullSpeedFOV, _mineCart.Speed / _mineCart.MaxVelocity);
                    _animator.SetFloat("MineCartLeanDirection", _mineCart.SideSlant);
                    _animator.SetBool(MotionSystemConfig.PARAM_IS_CROUCHING, _mineCart.IsCrouched);
                }
            }
        }

        float ConvertSlantToRotation(float slant)
        {
            return (SmoothInterpolate.interpolate(Mathf.Abs(slant)) * _maxSlantAngle) * Mathf.Sign(slant);
        }

        protected override void OnEnter()
        {
            _defaultFOV = _thirdPersonCamera.Camera.fieldOfView;
        }

        protected override void OnExit()
        {
            _thirdPersonCamera.Camera.fieldOfView = _defaultFOV;
            // Clears crouching so the character does not stay crouched after leaving.
            _animator.SetBool(MotionSystemConfig.PARAM_IS_CROUCHING, false);
        }
    }
}
