/*
 * Moves and turns this object between two marker transforms according to pull progress, using one
 * of three pullable kinds chosen in the inspector. Awake picks the pullable. Each Update reads its
 * progress, optionally resets it on reaching 1, and places the object by blending position
 * linearly and rotation spherically. A loaded-completed state puts the object at the pulled
 * marker. Both markers must be assigned before any Update, and before Awake for the object-pull
 * kind, since their positions are read unguarded there.
 */
using UnityEngine;
using System;

namespace Dravotec.AV_Origin
{
    public class BlendPullableBehaviour : PullableBehaviour
    {
        [Header("Debug")]
        [SerializeField]
        private bool _drawGizmos = false;

        [Header("BlendPullable Config")]
        [SerializeField]
        private bool _resetable = false;

        [SerializeField]
        private EPullType _pullType = EPullType.Instant;

        [SerializeField]
        private Transform _pullableDefaultLocation;

        [SerializeField]
        private Transform _pullablePulledLocation;

        [Header("View Config")]
        [SerializeField]
        private bool _interpolate = true;

        [SerializeField]
        private bool _smoothInterpolate = false;

        private IPullable _pullable;

        public override IPullable Pullable
        {
            get
            {
                return _pullable;
            }
        }

        private void Awake()
        {
            switch (_pullType)
            {
                case EPullType.Instant:
                    _pullable = new InstantPullable();
                    break;
                case EPullType.PullObjectWithReset:
                    // The object pull receives the straight-line distance between the two markers;
                    // markers 2 units apart give it 2f.
                    _pullable = new ObjectPullable(Vector3.Distance(_pullableDefaultLocation.position, _pullablePulledLocation.position));
                    break;
                case EPullType.Automatic:
                    _pullable = new AutomaticPullable();
                    break;
                default:
                    // Reached only by an enum value outside the three listed, such as an integer
                    // cast to EPullType.
                    throw new NotImplementedException(string.Format("Invalid EPullableType {0}", _pullType.ToString()));

            }


        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void Update()
        {
            base.Update();

            // Progress is read before a possible Reset, so the local t keeps the value 1 for this
            // frame's placement.
            float t = _pullable.PullProgress;

            if (_resetable && t == 1)
            {
                _pullable.Reset();
            }

            SetProgress(t);
        }

        protected override void OnLoadedCompleted()
        {
            SetProgress(1);
        }

        private void SetProgress(float t)
        {
            if (!_interpolate) return;

            if (_smoothInterpolate)
            {
                // Reshapes the blend factor with SmoothInterpolate before positions and rotations
                // are blended.
                t = SmoothInterpolate.interpolate(t);
            }

            // t of 0 gives the default marker, 1 the pulled marker and 0.5 the midpoint between
            // them.
            transform.position = Vector3.Lerp(_pullableDefaultLocation.position, _pullablePulledLocation.position, t);
            transform.rotation = Quaternion.Slerp(_pullableDefaultLocation.rotation, _pullablePulledLocation.rotation, t);
        }

        private void OnDrawGizmos()
        {
            // The null checks keep the editor from throwing while markers are still unassigned.
            if (!_drawGizmos) return;
            if (_pullableDefaultLocation == null) return;
            if (_pullablePulledLocation == null) return;

            Gizmos.color = Color.cyan;
            // Cyan lines show each marker's up direction, one unit long.
            Gizmos.DrawLine(_pullableDefaultLocation.position, _pullableDefaultLocation.position + _pullableDefaultLocation.up);
            Gizmos.DrawLine(_pullablePulledLocation.position, _pullablePulledLocation.position + _pullablePulledLocation.up);

            Gizmos.color = Color.blue;
            Gizmos.DrawLine(_pullableDefaultLocation.position, _pullablePulledLocation.position);
            Gizmos.DrawSphere(_pullableDefaultLocation.position, 0.1f);
            Gizmos.DrawSphere(_pullablePulledLocation.position, 0.1f);
        }

        public enum EPullType
        {
            Instant,
            PullObjectWithReset,
            Automatic
        }

    }
}
