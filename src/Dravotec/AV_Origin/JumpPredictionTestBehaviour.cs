/*
 * Visualizes a predicted jump each frame using a CharacterController's position, inspector-set
 * launch velocity and gravity, and Unity physics capsule casts. Update clears the path and starts
 * it at the controller; JumpPrediction then calls OnCheckCollision for each segment, which sweeps
 * the controller's capsule and appends either the segment end or the stop point and hit point.
 * OnDrawGizmos reads that path, draws it as lines and adds a wire capsule near its end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class JumpPredictionTestBehaviour : MonoBehaviour
    {
        [SerializeField]
        private CharacterController _characterController;
        [SerializeField]
        private Vector3 _launchVelocity;
        [SerializeField]
        private Vector3 _gravity;

        [SerializeField]
        private float _predictionTimeStep = 0.01f;
        [SerializeField]
        private int _maxSteps = 100;

        /// <summary>
        /// Written by Update and OnCheckCollision and read by OnDrawGizmos; after a hit, the last
        /// two entries are the sweep stop position and the contact point.
        /// </summary>
        List<Vector3> _points = new List<Vector3>();

        private void Awake()
        {
        }

        // Update is called once per frame
        void Update()
        {
            _points.Clear();
            _points.Add(_characterController.transform.position);

            // The boolean result is discarded; the path collected in _points is the useful output.
            JumpPrediction.PredictJumpHit(_characterController.transform.position,
                                          _launchVelocity,
                                          _gravity,
                                          _predictionTimeStep,
                                          _maxSteps,
                                          OnCheckCollision);
        }

        private bool OnCheckCollision(Vector3 start, Vector3 end, Vector3 velocity)
        {
            RaycastHit hit;

            // Bottom sphere centre is start + center - height/2 + radius on the world up axis, and
            // the top sphere centre sits height - 2 * radius above it. For example, center
            // (0,1,0), height 2 and radius 0.5 at the origin give 0.5 and 1.5.
            Vector3 start1 = start + _characterController.center + Vector3.up * -_characterController.height * 0.5f + new Vector3(0, _characterController.radius, 0);
            Vector3 end1 = start1 + Vector3.up * _characterController.height - new Vector3(0, _characterController.radius * 2f, 0);

            Vector3 castDir = end - start;

            // The sweep length equals the segment length, so only that segment is tested, against
            // all layers and including triggers.
            bool hitHappened = Physics.CapsuleCast(start1, end1, _characterController.radius, castDir, out hit, Vector3.Distance(start, end), Physics.AllLayers, QueryTriggerInteraction.Collide);

            if (hitHappened)
            {
                // Where the segment's start point would be when the capsule touched, found by
                // moving the hit distance along the cast direction.
                Vector3 sweepStopPosition = start + castDir.normalized * hit.distance;
                _points.Add(sweepStopPosition);
                _points.Add(hit.point);
            }
            else
            {
                _points.Add(end);
            }

            return hitHappened;
        }

        void OnDrawGizmos()
        {
            for (int i = 1; i < _points.Count; i++)
            {
                Gizmos.DrawLine(_points[i - 1], _points[i]);
            }

            if (_points.Count > 1)
            {
                // Uses the second-to-last point, which after a hit is the sweep stop position; the
                // capsule is drawn with its bottom at that point and no center offset.
                Vector3 start1 = _points[_points.Count - 2] + new Vector3(0, _characterController.radius, 0);
                Vector3 start2 = _points[_points.Count - 2] + new Vector3(0, _characterController.height - _characterController.radius, 0);

                Gizmos.DrawLine(start1 + new Vector3(_characterController.radius, 0, 0), start2 + new Vector3(_characterController.radius, 0, 0));
                Gizmos.DrawLine(start1 + new Vector3(-_characterController.radius, 0, 0), start2 + new Vector3(-_characterController.radius, 0, 0));

                Gizmos.DrawLine(start1 + new Vector3(0, 0, _characterController.radius), start2 + new Vector3(0, 0, _characterController.radius));
                Gizmos.DrawLine(start1 + new Vector3(0, 0, -_characterController.radius), start2 + new Vector3(0, 0, -_characterController.radius));

                Gizmos.DrawWireSphere(start1, _characterController.radius);
                Gizmos.DrawWireSphere(start2, _characterController.radius);
            }
        }
    }
}
