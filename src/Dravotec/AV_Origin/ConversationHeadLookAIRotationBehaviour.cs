/*
 * Turns an AI character toward its conversation look-at target while a dialogue is active and the
 * current action has low priority. IsAiUpdateBlocked is registered with AICharacter as an update
 * blocker, so the same test decides both that and whether this rotation runs. Update tracks state
 * changes through _wasActive. On becoming active it keeps the current rotation as the target, and
 * while active it re-aims only when the target is more than 75 degrees off. On becoming inactive
 * it stops rotation, and cutscene conversations stop it outright.
 */
using UnityEngine;
using Dravotec.AV_Origin;

namespace Dravotec.AV_Origin {
    [RequireComponent(typeof(DialogueHeadLookControllerBehaviour))]
    [RequireComponent(typeof(AICharacter))]
    public class ConversationHeadLookAIRotationBehaviour : MonoBehaviour {
        private AICharacter _aiCharacter;
        private DialogueHeadLookControllerBehaviour _headLookController;

        private bool _wasActive;
        private Quaternion _targetRotation;

        private void Awake()
        {
            _aiCharacter = GetComponent<AICharacter>();
            _headLookController = GetComponent<DialogueHeadLookControllerBehaviour>();
        }

        private void Start()
        {
            // Registers the same method group that OnDestroy removes; delegates built from the
            // same method on the same instance compare equal, so the removal matches.
            if (_aiCharacter != null)
            {
                _aiCharacter.AddUpdateBlocker(IsAiUpdateBlocked);
            }
        }

        private void OnDestroy()
        {
            if (_aiCharacter != null)
            {
                _aiCharacter.RemoveUpdateBlocker(IsAiUpdateBlocked);
            }
        }

        private void Update()
        {
            if (_aiCharacter == null)
            {
                return;
            }

            // When the conversation ends, rotation is stopped once on the transition; nothing else
            // runs.
            if (_headLookController.DialogueActor == null || !_headLookController.IsInConversation)
            {
                if (_wasActive)
                {
                    OnBecameInactive();
                    _wasActive = false;
                }
                return;
            }

            // During cutscene conversations rotation is stopped every frame and _wasActive is left
            // unchanged.
            if (_headLookController.DialogueActor.IsInCutsceneConversation)
            {
                _aiCharacter.StopRotation();
                return;
            }

            bool isActive = IsAiUpdateBlocked();

            if (isActive && !_wasActive)
            {
                OnBecameActive();
            }

            if (isActive)
            {
                OnActiveUpdate();
            }

            if (!isActive && _wasActive)
            {
                OnBecameInactive();
            }

            _wasActive = isActive;
        }

        private void OnBecameActive()
        {
            // The character holds its current facing until the angle check in OnActiveUpdate asks
            // for a turn.
            _targetRotation = _aiCharacter.Rotation;
        }

        private void OnActiveUpdate()
        {
            /*
             * Turns on the spot if the angle to the target is above 75 degrees
             */

            Vector3 currentRotation = _aiCharacter.RootTransform.forward;
            // Both vectors are flattened to the horizontal plane. If either becomes zero, for
            // example with the target straight above, no rotation is applied that frame.
            currentRotation.y = 0f;
            Vector3 directionToTarget = _headLookController.LookAtTarget - _aiCharacter.Position;
            directionToTarget.y = 0f;

            if (currentRotation.sqrMagnitude == 0f || directionToTarget.sqrMagnitude == 0f)
            {
                return;
            }

            // Example: a target 60 degrees off keeps the previous target rotation, while one 90
            // degrees off sets a new rotation facing it.
            if (Vector3.Angle(currentRotation, directionToTarget) > 75f)
            {
                _targetRotation = Quaternion.LookRotation(directionToTarget, Vector3.up);
            }

            _aiCharacter.RotateTowards(_targetRotation);
        }

        private void OnBecameInactive()
        {
            _aiCharacter.StopRotation();
        }

        private bool IsAiUpdateBlocked()
        {
            // Includes priority -1, when no action is running.
            return _aiCharacter.Controller.CurrentActionPriority < 5
                && _headLookController.HasTarget
                && _headLookController.IsInConversation;
        }
    }
}
