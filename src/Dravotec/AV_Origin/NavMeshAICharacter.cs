/*
 * AICharacter that moves with a NavMeshAgent and rotates its transform directly. MoveTo only
 * records the target. Update passes it to the agent after the base class has stepped the
 * controller, and only once the agent is enabled and on a NavMesh. LateUpdate keeps the agent
 * enabled exactly when no update blocker is active, so the agent is off while the character is
 * mounted or on a ladder. Initialize and TeleportTo turn the agent off while they place the
 * transform.
 */
using System.Collections;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(NavMeshAgent))]
    public class NavMeshAICharacter : AICharacter
    {
        [SerializeField]
        private float _minMovementSpeed = 2.0f;

        [SerializeField]
        private float _maxMovementSpeed = 3.0f;

        [SerializeField]
        private float _rotationSpeed = 180.0f;
        
        [SerializeField]
        private bool _useRandomSpeed;

        private NavMeshAgent _navMeshAgent;

        private Vector3 _targetLocation;
        private bool _hasNewTargetLocation;

        private Quaternion _targetRotation;
        private bool _hasTargetRotation;
        private bool _isMoving;

        private bool _isOnLadder;

        public override bool IsMoving
        {
            // Both the agent's path and the local flag are needed, so a move just requested reads
            // as not moving until the agent has a path.
            get { return _navMeshAgent.hasPath && _isMoving; }
        }

        public override Vector3 MovementTargetPosition
        {
            get { return _targetLocation; }
        }

        public override bool HasRotationalTarget
        {
            get { return _hasTargetRotation; }
        }

        public override Quaternion TargetRotation
        {
            // Without a rotation target, the current rotation counts as the target.
            get { return _hasTargetRotation ? _targetRotation : _navMeshAgent.transform.rotation; }
        }

        protected override void Awake()
        {
            base.Awake();

            _navMeshAgent = GetComponent<NavMeshAgent>();

            // Int range 0 to 99, so nearby agents rarely share the same avoidance priority.
            _navMeshAgent.avoidancePriority = Random.Range(0, 100);

            if (_useRandomSpeed)
            {
                // Float Random.Range includes both ends.
                _navMeshAgent.speed = Random.Range(_minMovementSpeed, _maxMovementSpeed);
            }
        }

        /// <summary>
        /// On re-enable, a move that was in progress is restarted toward its target.
        /// </summary>
        private void OnEnable()
        {
            if (_isMoving && _navMeshAgent != null)
            {
                MoveTo(_targetLocation, _navMeshAgent.stoppingDistance);
            }
        }

        /// <summary>
        /// The agent is off while the base class sets the transform, and the coroutine turns it
        /// back on one frame later.
        /// </summary>
        public override void Initialize(Vector3 spawnPosition, Quaternion spawnRotation, ICharacterAction[] actions)
        {
            _navMeshAgent.enabled = false;
            base.Initialize(spawnPosition, spawnRotation, actions);
            StartCoroutine(DelayedEnableNavMeshAgentRoutine());
        }

        private IEnumerator DelayedEnableNavMeshAgentRoutine()
        {
            yield return null;

            _navMeshAgent.enabled = true;
        }


        protected override void Update()
        {
            // Unlike the base class, an uninitialized character skips the frame instead of
            // throwing.
            if (Controller == null)
            {
                return;
            }

            base.Update();

            // The destination stays pending until the agent can accept it, for example while it is
            // still off after Initialize.
            if (_hasNewTargetLocation && _navMeshAgent.enabled && _navMeshAgent.isOnNavMesh)
            {
                _navMeshAgent.SetDestination(_targetLocation);
                _hasNewTargetLocation = false;
            }
        }

        private void LateUpdate()
        {
            // Toggles only on a mismatch, either blocked with the agent on or unblocked with it
            // off.
            if (IsUpdateBlocked == _navMeshAgent.enabled)
            {
                _navMeshAgent.enabled = !IsUpdateBlocked;
            }
        }

        public override void MoveTo(Vector3 location, float stoppingDistance = 0)
        {
            // Repeating the same target while already moving is ignored, so calling this every
            // frame does not restart the path. The stopping distance only changes when a call is
            // accepted.
            if (location != _targetLocation || !IsMoving)
            {
                _targetLocation = location;
                _hasNewTargetLocation = true;
                _navMeshAgent.stoppingDistance = stoppingDistance;
                _navMeshAgent.enabled = true;

                // Starting a move clears any rotation target.
                _hasTargetRotation = false;
                _isMoving = true;
            }
        }

        public override void SetSpeed(float speed)
        {
            if (!_useRandomSpeed)
            {
                _navMeshAgent.speed = speed;
            }
        }

        public override void StopMovement()
        {
            if (_navMeshAgent.hasPath)
            {
                _navMeshAgent.ResetPath();
            }
            _navMeshAgent.velocity = Vector3.zero;

            _navMeshAgent.enabled = false;
            _hasNewTargetLocation = false;
            _isMoving = false;
        }

        public override void RotateTowards(Quaternion rotation)
        {
            // Turns by at most _rotationSpeed degrees per second; 180 at 60 fps is 3 degrees per
            // call.
            _transform.rotation = Quaternion.RotateTowards(_transform.rotation, rotation, _rotationSpeed * Time.deltaTime);

            _hasTargetRotation = true;
            _targetRotation = rotation;
        }

        public override void SetTargetRotation(Quaternion rotation)
        {
            _transform.rotation = rotation;

            _hasTargetRotation = true;
            _targetRotation = rotation;
        }

        public override void StopRotation()
        {
            _hasTargetRotation = false;
            _targetRotation = Rotation;
        }

        public override void TeleportTo(Vector3 position, Quaternion rotation)
        {
            // With the agent off, the transform can be placed directly; the agent is turned back
            // on right after.
            _navMeshAgent.enabled = false;

            base.TeleportTo(position, rotation);

            _navMeshAgent.enabled = true;

            _hasTargetRotation = false;
        }

        public override bool EnterLadder(LadderController ladderController, bool mountFromTop)
        {
            bool enteredLadder = base.EnterLadder(ladderController, mountFromTop);

            if (enteredLadder)
            {
                // The blocker reads _isOnLadder, so it blocks updates, and through LateUpdate the
                // agent, until TryExitLadder succeeds.
                AddUpdateBlocker(new UpdateBlocker(IsOnLadder));

                _isOnLadder = true;
            }

            return enteredLadder;
        }

        public override bool TryExitLadder(LadderCharacterMotionState state)
        {
            bool exitedLadder = base.TryExitLadder(state);

            if (exitedLadder)
            {
                _isOnLadder = false;
            }

            return exitedLadder;
        }

        private bool IsOnLadder()
        {
            return _isOnLadder;
        }
    }
}
