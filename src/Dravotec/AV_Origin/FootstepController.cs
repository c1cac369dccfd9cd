/*
 * Base component for footstep detection. Awake looks up both foot transforms by name, through the
 * child finder if one is set and otherwise by a recursive search under the parent. Subclasses call
 * OnFootstep for the foot that landed. It fills one shared event argument object, either from a
 * given surface name or from a downward raycast under the foot, and raises the left or right
 * event.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class FootstepEventArgs : EventArgs
    {
        public bool HitGround { get; set; }
        public string SurfaceTag { get; set; }
        public RaycastHit RaycastHit { get; set; }
    }

    [RequireComponent(typeof(Animator))]
    public class FootstepController : MonoBehaviour
    {
        protected enum Foot
        {
            Left,
            Right,
        }

        private const float _raycastDistance = 0.5f;

        [SerializeField]
        private ChildObjectFinderBehaviour _childFinder;

        [SerializeField]
        private string _leftFootName;

        [SerializeField]
        private string _rightFootName;

        [SerializeField]
        private LayerMask _collisionMask;

        [SerializeField]
        private bool _checkCutsceneState;

        public event EventHandler<FootstepEventArgs> OnLeftFootstepEvent;
        public event EventHandler<FootstepEventArgs> OnRightFootstepEvent;

        private Transform _leftFootTransform;
        private Transform _rightFootTransform;

        /// <summary>
        /// A single instance is reused for every footstep, so each raise overwrites the values the
        /// previous listeners received.
        /// </summary>
        private FootstepEventArgs _cachedFootstepEventArgs = new FootstepEventArgs();

        protected virtual void Awake()
        {
            if (_childFinder == null)
            {
                // This path reads transform.parent, so without a child finder the component needs
                // a parent object.
                _leftFootTransform = transform.parent.FindChildRecursive(_leftFootName);
                _rightFootTransform = transform.parent.FindChildRecursive(_rightFootName);
            }
            else
            {
                _leftFootTransform = _childFinder.GetObject(_leftFootName).transform;
                _rightFootTransform = _childFinder.GetObject(_rightFootName).transform;
            }
        }

        protected void OnFootstep(Foot foot, string surface = null)
        {
            Transform footTransform = (foot == Foot.Left) ? _leftFootTransform : _rightFootTransform;
            var eventToRaise = (foot == Foot.Left) ? OnLeftFootstepEvent : OnRightFootstepEvent;

            // With no transform found for the foot, no event is raised at all.
            if (footTransform == null)
            {
                return;
            }

            // With a given surface, RaycastHit is left unchanged and keeps the value from an
            // earlier raycast.
            if (surface != null)
            {
                _cachedFootstepEventArgs.HitGround = true;
                _cachedFootstepEventArgs.SurfaceTag = surface;
            }
            else
            {
                RaycastHit hit;
                // The ray starts 0.5 above the foot and runs 1.0 down, so it finds ground from 0.5
                // above to 0.5 below the foot.
                if (Physics.Raycast(footTransform.position + Vector3.up * _raycastDistance, Vector3.down, out hit, 1.0f,
                    (int)_collisionMask))
                {
                    _cachedFootstepEventArgs.HitGround = true;
                    _cachedFootstepEventArgs.SurfaceTag = hit.collider.tag;
                    _cachedFootstepEventArgs.RaycastHit = hit;
                }
                else
                {
                    _cachedFootstepEventArgs.HitGround = false;
                    // On a miss HitGround is false, and the tag is set to empty rather than
                    // keeping the previous surface.
                    _cachedFootstepEventArgs.SurfaceTag = String.Empty;
                    _cachedFootstepEventArgs.RaycastHit = hit;
                }

            }

            EventHelper.RaiseEvent(this, eventToRaise, _cachedFootstepEventArgs);
        }
    }
}
