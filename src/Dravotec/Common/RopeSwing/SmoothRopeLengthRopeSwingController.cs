/*
 * Extends RopeSwingController so the rope length eases toward TargetRopeLength instead of jumping.
 * Each update moves RopeLength first, pulls the avatar in if it is now beyond the shorter rope,
 * and then runs the base simulation.
 */
using UnityEngine;

namespace Dravotec.Common.RopeSwing {
    public class SmoothRopeLengthRopeSwingController : RopeSwingController {
        public SmoothRopeLengthRopeSwingController(IRopeSwingAvatar avatar) : base(avatar) {
            RopeLengthChangeSpeed = 5f;
        }

        public float TargetRopeLength {
            get;
            set;
        }

        public float RopeLengthChangeSpeed {
            get;
            set;
        }

        public override void OnUpdate() {
            if (IsAttachedToTetherPoint) {
                if (RopeLength != TargetRopeLength) {
                    // MoveTowards never overshoots. For example, length 5, target 3, speed 5 and
                    // DeltaTime 0.02 give a step of 0.1, so the length becomes 4.9.
                    RopeLength = Mathf.MoveTowards(RopeLength, TargetRopeLength, RopeLengthChangeSpeed * DeltaTime);
                }

                if (Vector3.Distance(Avatar.Position, TetherPoint.Position) > RopeLength) {
                    Avatar.Position = TetherPoint.Position + ((Avatar.Position - TetherPoint.Position).normalized * RopeLength);
                }
            }

            base.OnUpdate();
        }

        public override void SetTetherPoint(IRopeSwingTetherPoint tetherPoint) {
            base.SetTetherPoint(tetherPoint);
            // The target starts equal to the attach distance, so the length stays put until a
            // caller sets another target.
            TargetRopeLength = RopeLength;
        }
    }
}
