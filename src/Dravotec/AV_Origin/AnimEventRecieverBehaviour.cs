/*
 * Turns named animation callbacks into public C# events for jumping, hanging, shimmying, pulling
 * up, releasing, landing and finishing a pull. Each private handler first passes its own timestamp
 * field to CanFireEvent, which drops a repeat of that event arriving within half a second of the
 * last accepted one. The handler then fills a cached args object with hang, fall or ground data
 * read through the required CharacterMotionSystemBehaviour and raises the matching event through
 * EventHelper. Args objects are reused, so subscribers should copy any value they need to keep.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Carries the SurfaceType of the object being hung on, or an empty string when there is no
    /// motion system or no current hangable.
    /// </summary>
    public class HangTypeEventArgs : EventArgs
    {
        public string HangSurfaceTag
        {
            get;
            set;
        }
    }

    /// <summary>
    /// FallSpeed is the absolute vertical smoothed velocity at landing, and SurfaceTag is empty
    /// unless the motion system reports the character as grounded.
    /// </summary>
    public class FallLandEventArgs : EventArgs
    {
        public float FallSpeed
        {
            get;
            set;
        }

        public string SurfaceTag
        {
            get;
            set;
        }
    }

    [RequireComponent(typeof(CharacterMotionSystemBehaviour))]
    public class AnimEventRecieverBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Seconds that must pass, measured with Time.timeSinceLevelLoad, before the same event may
        /// fire again; each event keeps its own timestamp, so different events never throttle each
        /// other.
        /// </summary>
        private const float _minDelayForSameEvent = .5f;

        private CharacterMotionSystemBehaviour _characterMotionSystem;

        /// <summary>
        /// One instance per args type is shared by every raise, and impact and shimmy share the
        /// same HangTypeEventArgs, so a handler holding a reference sees its values overwritten by
        /// the next raise.
        /// </summary>
        private EventArgs _cachedEmptyEventArgs = new EventArgs();
        private HangTypeEventArgs _cachedHangTypeEventArgs = new HangTypeEventArgs();
        private FallLandEventArgs _cachedFallLandEventArgs = new FallLandEventArgs();

        /// <summary>
        /// A start value of -1 lets the first event fire immediately: at time 0 the gap is 0 - (-1)
        /// = 1, which exceeds 0.5.
        /// </summary>
        private float _jumpTime = -1;
        private float _hangImpactTime = -1;
        private float _hangStartShimmyTime = -1;
        private float _hangPullUpTime = -1;
        private float _hangReleaseTime = -1;
        private float _fallLandTime = -1;
        private float _pullFinishTime = -1;

        public event EventHandler<EventArgs> OnStartJump;
        public event EventHandler<HangTypeEventArgs> OnHangImpact;
        public event EventHandler<HangTypeEventArgs> OnHangStartShimmy;
        public event EventHandler<EventArgs> OnHangPullUp;
        public event EventHandler<EventArgs> OnHangRelease;
        public event EventHandler<FallLandEventArgs> OnFallLand;
        public event EventHandler<EventArgs> OnPullFinish;

        public CharacterMotionSystemBehaviour CharacterMotionSystem
        {
            get
            {
                // The component is looked up on first access and cached in the field for later
                // calls.
                return _characterMotionSystem ?? (_characterMotionSystem = GetComponent<CharacterMotionSystemBehaviour>());
            }
        }

        private void OnJumpEvent()
        {
            if (CanFireEvent(ref _jumpTime))
            {
                EventHelper.RaiseEvent(this, OnStartJump, _cachedEmptyEventArgs);
            }
        }

        private void OnHangImpactEvent(int hangHitType)
        {
            if (CanFireEvent(ref _hangImpactTime))
            {
                _cachedHangTypeEventArgs.HangSurfaceTag = GetHangTag();
                EventHelper.RaiseEvent(this, OnHangImpact, _cachedHangTypeEventArgs);
            }
        }

        private void OnHangStartShimmyEvent()
        {
            if (CanFireEvent(ref _hangStartShimmyTime))
            {
                _cachedHangTypeEventArgs.HangSurfaceTag = GetHangTag();
                EventHelper.RaiseEvent(this, OnHangStartShimmy, _cachedHangTypeEventArgs);
            }
        }

        private void OnHangPullUpEvent()
        {
            if (CanFireEvent(ref _hangPullUpTime))
            {
                EventHelper.RaiseEvent(this, OnHangPullUp, _cachedEmptyEventArgs);
            }
        }

        private void OnHangReleaseEvent()
        {
            if (CanFireEvent(ref _hangReleaseTime))
            {
                EventHelper.RaiseEvent(this, OnHangRelease, _cachedEmptyEventArgs);
            }
        }

        private void OnFallLandEvent()
        {
            if (CanFireEvent(ref _fallLandTime))
            {
                _cachedFallLandEventArgs.FallSpeed = GetFallSpeed();
                _cachedFallLandEventArgs.SurfaceTag = GetGroundSurfaceTag();
                EventHelper.RaiseEvent(this, OnFallLand, _cachedFallLandEventArgs);
            }
        }

        private void OnPullFinishEvent()
        {
            if (CanFireEvent(ref _pullFinishTime))
            {
                EventHelper.RaiseEvent(this, OnPullFinish, _cachedEmptyEventArgs);
            }
        }


        /// <summary>
        /// Fires only when the gap is strictly greater than 0.5 s, and stores the new time only on
        /// success. For example, with lastTime 3.0, a call at 3.4 gives 0.4 and is rejected with
        /// the timestamp left at 3.0, while a call at 3.6 gives 0.6, is accepted and stores 3.6.
        /// </summary>
        private bool CanFireEvent(ref float lastTime)
        {
            if (Time.timeSinceLevelLoad - lastTime > _minDelayForSameEvent)
            {
                lastTime = Time.timeSinceLevelLoad;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Falls back to an empty string at each missing link, so subscribers never receive a null
        /// tag from this path.
        /// </summary>
        private string GetHangTag()
        {
            if (CharacterMotionSystem == null)
            {
                return string.Empty;
            }

            var hangable = CharacterMotionSystem.HangMotionState.CurrentHangable;

            if (hangable == null)
            {
                return string.Empty;
            }

            return hangable.SurfaceType;
        }

        private float GetFallSpeed()
        {
            if (CharacterMotionSystem == null)
            {
                return 0;
            }

            // Abs turns a downward velocity into a positive speed: y = -3.2 gives 3.2, which
            // AnimEventSettings.HandleFallLandSettings would place in the hard landing tier.
            return Mathf.Abs(CharacterMotionSystem.CharacterMotionSystem.SmoothVelocity.y);
        }

        private string GetGroundSurfaceTag()
        {
            if (CharacterMotionSystem == null)
            {
                return string.Empty;
            }

            // When airborne the ground surface is unknown, so an empty tag is returned instead of
            // the last ground type.
            if (!CharacterMotionSystem.CharacterMotionSystem.IsGrounded)
            {
                return string.Empty;
            }

            return CharacterMotionSystem.CharacterMotionSystem.GroundSurfaceType;
        }
    }
}
