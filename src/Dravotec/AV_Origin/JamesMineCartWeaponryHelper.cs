/*
 * Runs one of two weapons on a vehicle that follows a spline track, and supplies aiming data for
 * them. Each frame Fire works through a cycle: for actionTime seconds it updates either the pistol
 * or the dynamite thrower, chosen at random, then pauses for breakTime seconds before choosing
 * again. Impuls gives the source vehicle's forward travel for this frame, which is passed to fired
 * bullets. TargetPositionOverTime predicts where the target vehicle will be after a given time by
 * walking forward through the track's spline connections.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class JamesMineCartWeaponryHelper : MonoBehaviour
    {
        [SerializeField]
        private AVTrackPartConnector _track;
        [SerializeField]
        private SplineVehicleBehaviour _sourceVehicle;
        [SerializeField]
        private SplineVehicleBehaviour _targetVehicle;

        [SerializeField]
        private PistolBehaviour pistolBehaviour;
        [SerializeField]
        private DynamiteThrowingBehaviour dynamiteBehaviour;

        private int nextAction;
        private float actionTime;
        private float breakTime;
        private float elapsedTime;

        private void Awake()
        {
            // Int Random.Range excludes its upper bound, so this yields 0 to 9. Values 3 to 9 pick
            // the pistol (7 in 10) and 0 to 2 the dynamite (3 in 10).
            nextAction = Random.Range(0, 10);
            actionTime = 4.0f;
            breakTime = 1.0f;
        }

        public Vector3 Impuls
        {
            get
            {
                if (_sourceVehicle == null)
                {
                    Debug.LogWarning("No source vehicle attached");
                    return Vector3.zero;
                }

                // Speed times Time.deltaTime is the distance covered this frame, taken along the
                // vehicle's facing.
                return _sourceVehicle.transform.forward * (_sourceVehicle.Vehicle.Speed * Time.deltaTime);
            }
        }

        private void Update()
        {
            Fire();
        }

        public void Fire()
        {
            if (enabled)
            {
                if (elapsedTime < actionTime)
                {
                    if (nextAction >= 3)
                        pistolBehaviour.OnUpdate();
                    else
                        dynamiteBehaviour.OnUpdate();
                }

                elapsedTime += Time.deltaTime;

                // Example: with 4 s of action and 1 s of break, the weapon updates while elapsed
                // is under 4, and a new cycle starts once elapsed passes 5.
                if (elapsedTime > actionTime + breakTime)
                {
                    elapsedTime = 0.0f;
                    nextAction = Random.Range(0, 10);
                }
            }
        }

        public Vector3 TargetPositionOverTime(float time)
        {
            if (_targetVehicle.VehicleController.Spline == null)
            {
                return _targetVehicle.transform.position;
            }

            var startSpline = _targetVehicle.VehicleController.Spline;
            var distanceTillTarget = _targetVehicle.Vehicle.Speed * time;

            if (startSpline == null || !_track.SplineConnections.ContainsKey(startSpline))
            {
                return _targetVehicle.transform.position;
            }

            // The straight-line distance from the spline's start point to the vehicle is added as
            // an estimate of how far along the current spline it already is.
            var distanceToStartPosition = Vector3.Distance(_targetVehicle.transform.position, startSpline.InterpolatePosition(0.0f));

            distanceTillTarget += distanceToStartPosition;

            // Subtracts whole spline lengths, moving on to each connected spline, until the
            // remaining distance fits in one; a spline without a connection falls back to the
            // current position. Example: 10 remaining with lengths 6 and 8 ends on the second
            // spline with 4 left, a fraction of 0.5.
            while (startSpline == null || distanceTillTarget >= startSpline.Length)
            {
                if (startSpline == null || !_track.SplineConnections.ContainsKey(startSpline))
                {
                    return _targetVehicle.transform.position;
                }

                distanceTillTarget -= startSpline.Length;
                startSpline = _track.SplineConnections[startSpline].ISpline;
            }

            // InterpolatePosition takes a fraction of the spline, hence the division by its
            // length.
            var targetPosition = startSpline.InterpolatePosition(distanceTillTarget / startSpline.Length);

            return targetPosition;
        }
    }
}
