/*
 * Drives an Animator's conversation layer and conversation parameters from the state of a dialogue
 * actor. The event handlers for topic start and for cutscene enter and exit react immediately,
 * either snapping the layer weight or firing the StartTalking trigger. Meanwhile LateUpdate eases
 * the layer weight each frame toward the target from GetTargetLayerWeight and copies the
 * in-conversation and talking flags. The conversation controller arrives through the
 * gameplay-started callback, so until then the target weight stays 0.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class DialogueAnimatorView : MonoBehaviour
    {
        #region MonoBehaviour
        private void Awake()
        {
            // When no motion system is assigned, it is searched among the children of the parent
            // transform, which covers sibling objects.
            if (_motionSystem == null)
            {
                _motionSystem = transform.parent.GetComponentInChildren<CharacterMotionSystemBehaviour>();
            }

            // Starts with the conversation layer off; SetLayerWeight is only called on an
            // initialized Animator.
            if (_animator.isInitialized)
            {
                _animator.SetLayerWeight(_animatorConversationLayer, 0f);
            }
        }

        private void Start()
        {
            _actor.DialogueActor.OnActorTopicStarted += HandleTopicStartedEvent;
            _actor.DialogueActor.OnActorEnterCutseneConversationEvent += HandleEnterCutsceneConversationEvent;
            _actor.DialogueActor.OnActorExitCutsceneConversationEvent += HandleExitCutsceneConversationEvent;

            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _conversationController = gameState.ConversationController;

            });
        }

        private void OnDestroy()
        {
            _actor.DialogueActor.OnActorTopicStarted -= HandleTopicStartedEvent;
            _actor.DialogueActor.OnActorEnterCutseneConversationEvent -= HandleEnterCutsceneConversationEvent;
            _actor.DialogueActor.OnActorExitCutsceneConversationEvent -= HandleExitCutsceneConversationEvent;
        }

        /// <summary>
        /// Returns 1 for a cutscene conversation. In a regular conversation it returns 1 only while
        /// the motion system is in its idle state and base layer 0 is not transitioning. Radio
        /// conversations, a missing controller or conversation, a missing motion system, or not
        /// being in a conversation all give 0.
        /// </summary>
        private float GetTargetLayerWeight()
        {
            if (_actor.DialogueActor.IsInConversation || _actor.DialogueActor.IsInCutsceneConversation)
            {
                if (_conversationController != null && _conversationController.Conversation != null && !_conversationController.Conversation.IsRadioConversation)
                {
                    if (_actor.DialogueActor.IsInCutsceneConversation)
                    {
                        return 1.0f;
                    }

                    if (_motionSystem != null)
                    {
                        return ((_animator.isInitialized && _motionSystem.BasedMotionState.IsInIdleState && !_animator.IsInTransition(0)) ? 1 : 0);
                    }

                    return 0f;
                }
            }

            return 0f;
        }

        private void LateUpdate()
        {
            if (!_animator.isInitialized)
            {
                return;
            }

            float targetLayerWeight = GetTargetLayerWeight();
            // MoveTowards moves at most 5 weight units per second, so a full 0 to 1 blend takes
            // 0.2 seconds; at 60 frames per second each step is about 0.083.
            float layerWeight = Mathf.MoveTowards(_animator.GetLayerWeight(_animatorConversationLayer), targetLayerWeight, Time.deltaTime * 5.0f);
            _animator.SetLayerWeight(_animatorConversationLayer, layerWeight);

            _animator.SetBool(_animatorInConversationParamId, _actor.DialogueActor.IsInConversation);
            _animator.SetBool(_animatorTalkingParamId, _actor.DialogueActor.IsExecutingTopic);
        }
        #endregion

        #region DialogueAnimatorView
        private void HandleTopicStartedEvent(IDialogueActor actor)
        {
            if (!_animator.isInitialized)
            {
                return;
            }

            if (_startTalkingTrigger)
            {
                _animator.SetTrigger("StartTalking");
            }
        }

        private void HandleEnterCutsceneConversationEvent(IDialogueActor actor)
        {
            if (!_animator.isInitialized)
            {
                return;
            }

            // Snaps the layer straight to full weight instead of waiting for the LateUpdate blend.
            _animator.SetLayerWeight(_animatorConversationLayer, 1f);

            if (_setIdleStateOnExit && _motionSystem != null)
            {
                // Gated by the same _setIdleStateOnExit flag as the exit handler.
                _motionSystem.CharacterMotionSystem.Reset();
            }
        }

        private void HandleExitCutsceneConversationEvent(IDialogueActor actor)
        {
            if (!_animator.isInitialized)
            {
                return;
            }

            _animator.SetLayerWeight(_animatorConversationLayer, 0f);

            if (_setIdleStateOnExit && _motionSystem != null)
            {
                _motionSystem.CharacterMotionSystem.Reset();
            }
        }
        #endregion

        #region Private
        private const float _conversationBendTime = 0.2f;
        private const string _animatorInConversationParamName = "IsInFixedConversation";
        private const string _animatorTalkingParamName = "IsTalking";

        [SerializeField]
        private Animator _animator;
        
        [SerializeField]
        private DialogueActorBehaviour _actor;

        [SerializeField]
        private CharacterMotionSystemBehaviour _motionSystem;

        [SerializeField]
        private int _animatorConversationLayer = 4;

        /// <summary>
        /// Parameter names are hashed once per instance, so the per-frame SetBool calls avoid
        /// string lookups.
        /// </summary>
        private int _animatorInConversationParamId = Animator.StringToHash(_animatorInConversationParamName);
        private int _animatorTalkingParamId = Animator.StringToHash(_animatorTalkingParamName);

        [SerializeField]
        private bool _startTalkingTrigger;

        [SerializeField]
        private bool _setIdleStateOnExit;

        private IConversationController _conversationController;
        #endregion
    }
}
