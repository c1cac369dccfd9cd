/*
 * Keeps a line of spline vehicles moving as a train. Initialization is tried at gameplay start and
 * on every frame until it succeeds; it needs the IVehicle of every follower behaviour to exist.
 * Each frame, ForceAlignment (if on) sets the first follower's speed from the leader's speed plus
 * or minus a curve term. Every later follower then copies the first one's speed and corrects it by
 * its gap to the vehicle ahead. Vehicles removed with delete are slowed until their speed drops
 * below 1, then deactivated. AddVehicle and RemoveVehicle keep followerBehaviours and _followers
 * index-aligned, which the gap check relies on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SplineVehicleChainBehaviour : MonoBehaviour
    {
        public float PreferredDistance = 3;
        public float overhaulTime = 5;
        public bool ForceAlignment;

        [SerializeField] private SplineVehicleBehaviour leaderBehaviour;
        [SerializeField] private List<SplineVehicleBehaviour> followerBehaviours;
        [SerializeField] private AnimationCurve overhaulCurve;

        private IVehicle _leader;
        private List<IVehicle> _followers;
        private List<SplineVehicleBehaviour> _removedVehicles;

        private bool isInitialized;

        private void Awake()
        {
            // A leader is required only when alignment is forced, and only the value at Awake is
            // checked.
            if (ForceAlignment == true && leaderBehaviour == null) throw new System.NullReferenceException("leadVehicle");
            if (followerBehaviours == null) throw new System.NullReferenceException("followerVehicles");

            _followers = new List<IVehicle>();
            _removedVehicles = new List<SplineVehicleBehaviour>();
        }

        void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent(OnGameStateStarted, (GameStartPriority)((int)GameStartPriorities.lateInteractablesPriority + 1));

            void OnGameStateStarted(GameState gameState)
            {
                Initialize();
            }
        }

        private void Update()
        {
            // Follower vehicles are created in their own gameplay-started callbacks, so
            // initialization is retried each frame until all of them exist.
            if (!isInitialized) Initialize();
            if (!isInitialized || !enabled) return;
            if (ForceAlignment) SetAlignmentVelocity();

            FollowFirstInLine();
            HandleRemovedVehicles();
        }

        private void SetAlignmentVelocity()
        {
            _leader = leaderBehaviour.Vehicle;
            // Because the direction is normalized and the leader's forward is a unit vector, dot
            // is the cosine of the angle between them. For a last follower directly behind the
            // leader, dot is 1 and the first follower is set to leader speed plus curve(1). For
            // one ahead of the leader, dot is -1 and it gets leader speed minus curve(1).
            var dir = leaderBehaviour.transform.position - followerBehaviours[followerBehaviours.Count - 1].transform.position;
            var proj = Vector3.Project(dir.normalized, leaderBehaviour.transform.forward);

            var dot = Vector3.Dot(proj, leaderBehaviour.transform.forward);

            var targetVelocity = dot >= 0 ? _leader.Speed + overhaulCurve.Evaluate(Mathf.Abs(dot)) : _leader.Speed - overhaulCurve.Evaluate(Mathf.Abs(dot));
            _followers[0].SetSpeed(targetVelocity);
        }

        private void FollowFirstInLine()
        {
            // Index 0 is skipped: the first follower keeps its own speed or the alignment speed,
            // and all others copy it.
            for (int i = 1; i < _followers.Count; i++)
            {
                _followers[i].OverrideSpeed = true;
                _followers[i].SetSpeed(_followers[0].IsMoving ? _followers[0].Speed : 0);

                var distance = Vector3.Distance(followerBehaviours[i - 1].transform.position, followerBehaviours[i].transform.position);

                // The correction is the gap error divided by 20. With PreferredDistance 3, a
                // 5-unit gap adds 0.1 and a 1-unit gap adds -0.1 on top of the copied speed.
                _followers[i].AddSpeedChange((distance - PreferredDistance) / 20);
            }
        }

        private void Initialize()
        {
            // Collecting happens only when no leader is known or the two lists differ in length;
            // otherwise the chain is just marked initialized.
            if (_leader == null || _followers.Count != followerBehaviours.Count)
            {
                if (ForceAlignment) _leader = leaderBehaviour.Vehicle;

                for (int i = 0; i < followerBehaviours.Count; i++)
                {
                    if (followerBehaviours[i].Vehicle == null)
                    {
                        // A null vehicle drops the followers gathered so far and leaves the chain
                        // uninitialized; Update tries again until every vehicle exists.
                        _followers.Clear();
                        return;
                    }

                    _followers.Add(followerBehaviours[i].Vehicle);
                }

                // Without alignment no leader is named; the first in line leads, and removed vehicles fall back from it.
                if (_leader == null && _followers.Count > 0) _leader = _followers[0];
            }

            isInitialized = true;
        }

        private void HandleRemovedVehicles()
        {
            for (int i = 0; i < _removedVehicles.Count; i++)
            {
                var removed = _removedVehicles[i];
                var vehicle = removed.Vehicle;

                vehicle.OverrideSpeed = true;
                vehicle.SetMinSpeed(0);

                // A removed vehicle is first dropped to 1 below the leader, then loses 0.05 per
                // frame. With a leader at 10, a vehicle at 12 goes to 9, then needs about 161 more
                // frames to fall below 1 and be deactivated.
                if (_leader != null && vehicle.Speed >= _leader.Speed)
                {
                    vehicle.SetSpeed(_leader.Speed - 1);
                }
                else
                {
                    vehicle.SetSpeed(vehicle.Speed - 0.05f);
                }

                if (vehicle.Speed < 1)
                {
                    removed.gameObject.SetActive(false);
                }
            }
        }

        public void RemoveVehicle(SplineVehicleBehaviour vehicleBehaviour, bool delete)
        {
            // Both lists are trimmed together so their indices stay aligned. With delete true the
            // vehicle is handed to HandleRemovedVehicles; with false it gets its own speed control
            // back.
            followerBehaviours.Remove(vehicleBehaviour);
            _followers.Remove(vehicleBehaviour.Vehicle);

            if (delete)
            {
                _removedVehicles.Add(vehicleBehaviour);
            }
            else
            {
                vehicleBehaviour.Vehicle.OverrideSpeed = false;
            }
        }

        public void AddVehicle(SplineVehicleBehaviour vehicleBehaviour)
        {
            followerBehaviours.Add(vehicleBehaviour);
            // The added vehicle becomes last in line, so with ForceAlignment its position is what
            // SetAlignmentVelocity compares with the leader.
            _followers.Add(vehicleBehaviour.Vehicle);
        }

        public void SetPreferredDistance(float distance)
        {
            PreferredDistance = distance;
        }
    }
}
