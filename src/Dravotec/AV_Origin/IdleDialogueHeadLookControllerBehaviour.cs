/*
 * Adds an idle fallback to the dialogue head-look. When the dialogue logic yields no target, the
 * character looks at the first configured actor that is near enough and in view. The actor names
 * are resolved to look targets once gameplay starts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class IdleDialogueHeadLookControllerBehaviour : DialogueHeadLookControllerBehaviour
    {
        [Header("Idle Settings")]
        [SerializeField]
        private string[] _idleLookAtDialogueActors = { "ADAM" };

        [SerializeField]
        private float _idleLookAtRange = 5;

        private List<ILookTarget> _idleLookAts;

        private ICharacter _character;

        protected override void Awake()
        {
            base.Awake();

            _character = GetComponent<ICharacter>();
        }

        protected override void Start()
        {
            base.Start();

            // The list is created before subscribing, so DetermineLookAtTarget sees an empty list
            // rather than null until gameplay starts.
            _idleLookAts = new List<ILookTarget>();
            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                for (int i = 0; i < _idleLookAtDialogueActors.Length; ++i)
                {
                    _idleLookAts.Add(gameState.GetDialogueActor(_idleLookAtDialogueActors[i]).LookTarget);
                }
            }, GameStartPriorities.lateInteractablesPriority);
        }

        /// <summary>
        /// If there is a character, it must be idle and not in a special idle. The point must also
        /// be within _idleLookAtRange and pass the base range and angle check, so the tighter of
        /// the two ranges applies.
        /// </summary>
        private bool IsIdleValidLookAtPosition(Vector3 lookAt)
        {
            if (_character != null)
            {
                if (_character.IsInSpecialIdle || !_character.IsIdle)
                {
                    return false;
                }
            }

            if (Vector3.Distance(_transform.position, lookAt) > _idleLookAtRange)
            {
                return false;
            }

            return IsValidLookAtPosition(lookAt);
        }

        protected override void DetermineLookAtTarget(out ILookTarget targetLookAt, out float targetWeight)
        {
            base.DetermineLookAtTarget(out targetLookAt, out targetWeight);

            if (targetLookAt == null)
            {
                // List order sets priority: the first valid target wins, at full weight.
                for (int i = 0; i < _idleLookAts.Count; ++i)
                {
                    if (IsIdleValidLookAtPosition(_idleLookAts[i].Position))
                    {
                        targetLookAt = _idleLookAts[i];
                        targetWeight = 1;
                        break;
                    }
                }
            }
        }
    }
}
