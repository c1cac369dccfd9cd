using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A vehicle the rider can crouch in (toggled with the crouch button while riding) and that
    /// slants sideways in bends, the more the faster it takes them.
    /// </summary>
    public class MineCartVehicle : DefaultVehicle
    {
        /// <summary>
        /// The sideways acceleration, in units per second squared, at which the slant is full.
        /// </summary>
        private const float FullSlantAcceleration = 9.81f;

        /// <summary>
        /// How much the slant may change per second.
        /// </summary>
        private const float SlantChangeRate = 2f;

        public MineCartVehicle(Transform transform, float speed, float gravityAcceleration, float minVelocity, float maxVelocity, float dragFactor)
            : base(transform, speed, gravityAcceleration, minVelocity, maxVelocity, dragFactor)
        {
        }

        public bool IsCrouched { get; private set; }

        /// <summary>
        /// From -1 to 1, positive in a bend to the right.
        /// </summary>
        public float SideSlant { get; private set; }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if (!IsInVehicle)
            {
                IsCrouched = false;
            }
            else if (InputCacher.GetButtonDown(InputNames.ToggleCrouch))
            {
                IsCrouched = !IsCrouched;
            }
        }

        public override void SetPosition(Vector3 position, Vector3 forward, float splineDistanceLeft)
        {
            float previousRotation = HorizontalRotation;
            base.SetPosition(position, forward, splineDistanceLeft);

            if (Time.deltaTime > 0f)
            {
                float turnRate = Mathf.DeltaAngle(previousRotation, HorizontalRotation) * Mathf.Deg2Rad / Time.deltaTime;
                float targetSlant = Mathf.Clamp(turnRate * Speed / FullSlantAcceleration, -1f, 1f);
                SideSlant = Mathf.MoveTowards(SideSlant, targetSlant, SlantChangeRate * Time.deltaTime);
            }
        }
    }
}
