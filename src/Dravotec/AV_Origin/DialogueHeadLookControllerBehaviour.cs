/*
 * Picks head-look targets for a character taking part in a dialogue by overriding the base
 * controller's DetermineLookAtTarget. Once gameplay starts, a non-empty actor name resolves the
 * character's dialogue actor and subscribes to conversation start and end. A conversation start
 * then subscribes to that conversation's topic changes, which keep _talkingActor set to the
 * current topic's speaker. While a conversation that includes this actor runs, a listener looks at
 * the speaker, and the speaker looks at another actor picked at random and re-picked every 3 to 5
 * seconds. In every other case the method returns no target and weight 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class DialogueHeadLookControllerBehaviour : HeadLookControllerBehaviour
    {
        /// <summary>
        /// Bounds, in seconds, for how long the speaking actor keeps looking at one randomly picked
        /// actor before picking again.
        /// </summary>
        private const float _minRandomLookAtTime = 3f;
        private const float _maxRandomLookAtTime = 5f;


        [Header("Dialogue Settings")]
        [SerializeField]
        private string _actorName;

        /// <summary>
        /// Actors whose NameKey is listed here are never offered as random look targets.
        /// </summary>
        [SerializeField]
        private List<string> _excludedActorNames;

        private GameState _gameState;

        private IDialogueActor _dialogueActor;

        private IConversationController _conversationController;

        /// <summary>
        /// Scratch lists refilled by each GetRandomLookAt call. _actorList holds candidates inside
        /// the look range and angle, and _allActorList holds every candidate regardless of
        /// position.
        /// </summary>
        private List<IDialogueActor> _actorList = new List<IDialogueActor>();

        private List<IDialogueActor> _allActorList = new List<IDialogueActor>();

        private IDialogueActor _talkingActor;

        private IDialogueActor _randomLookAtActor;

        private float _randomLookAtTimeLeft = 0;

        public IDialogueActor DialogueActor
        {
            get { return _dialogueActor; }
        }

        public bool IsInConversation
        {
            get { return _conversationController != null && _conversationController.ConversationInProgress; }
        }

        protected virtual void Start()
        {
            // Until this callback fires, _dialogueActor and _conversationController stay null, so
            // DetermineLookAtTarget returns no target.
            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _gameState = gameState;

                if (!string.IsNullOrEmpty(_actorName))
                {
                    _dialogueActor = gameState.GetDialogueActor(_actorName);
                    _conversationController = gameState.ConversationController;
                    _conversationController.OnConversationStartedEvent += HandleConversationStartedEvent;
                    _conversationController.OnConversationEndedEvent += HandleConversationEndedEvent;
                }
            }, GameStartPriorities.lateInteractablesPriority);
        }

        /// <summary>
        /// Unsubscribes only when Start's callback actually resolved a controller.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (_conversationController != null)
            {
                _conversationController.OnConversationStartedEvent -= HandleConversationStartedEvent;
                _conversationController.OnConversationEndedEvent -= HandleConversationEndedEvent;
            }
        }

        protected override void Update()
        {
            base.Update();
        }

        protected override void DetermineLookAtTarget(out ILookTarget targetLookAt, out float targetWeight)
        {
            // Every condition must hold: the actor is resolved, a conversation is running, a
            // speaker is known, and this actor is in that conversation. If any fails, the method
            // falls through to a null target with weight 0.
            if (_dialogueActor != null && _conversationController != null && _conversationController.ConversationInProgress && _talkingActor != null && _gameState.ConversationController.Conversation.Actors.Contains(_dialogueActor))
            {
                if (_talkingActor == _dialogueActor)
                {
                    // The countdown runs only while this actor is speaking. When it expires, or
                    // when nothing is picked yet, a new actor and a new 3–5 second duration are
                    // chosen.
                    _randomLookAtTimeLeft -= Time.deltaTime;

                    if (_randomLookAtTimeLeft <= 0 || _randomLookAtActor == null)
                    {
                        _randomLookAtActor = GetRandomLookAt();
                        _randomLookAtTimeLeft = Random.Range(_minRandomLookAtTime, _maxRandomLookAtTime);
                    }

                    // With no eligible actor, control falls through to a null target. The next
                    // frame tries again because _randomLookAtActor is still null.
                    if (_randomLookAtActor != null)
                    {
                        targetLookAt = _randomLookAtActor.LookTarget;
                        targetWeight = 1;
                        return;
                    }
                }
                else
                {
                    // A listener looks at whoever is speaking, at full weight.
                    targetLookAt = _talkingActor.LookTarget;
                    targetWeight = 1;
                    return;
                }
            }

            targetLookAt = null;
            targetWeight = 0;
        }

        /// <summary>
        /// Drops actors that can't be looked at, this character's own actor and excluded names.
        /// Survivors inside the base range and angle are preferred, but if none qualify any
        /// survivor is picked, so the speaker still looks somewhere. Example: with three other
        /// actors and one of them behind the character, the pick is between the two in front.
        /// </summary>
        private IDialogueActor GetRandomLookAt()
        {
            if (!_gameState.ConversationController.ConversationInProgress)
            {
                return null;
            }

            List<IDialogueActor> currentActors = _gameState.ConversationController.Conversation.Actors;


            _actorList.Clear();
            _allActorList.Clear();
            for (int i = 0; i < currentActors.Count; ++i)
            {
                IDialogueActor actor = currentActors[i];

                if (!actor.CanBeLookedAt)
                {
                    continue;
                }

                if (actor == _dialogueActor)
                {
                    continue;
                }

                if (_excludedActorNames.Contains(actor.NameKey))
                {
                    continue;
                }

                _allActorList.Add(actor);

                if (!IsValidLookAtPosition(actor.LookTarget.Position))
                {
                    continue;
                }

                _actorList.Add(actor);
            }

            if (_actorList.Count == 0)
            {
                if (_allActorList.Count != 0)
                {
                    return _allActorList[Random.Range(0, _allActorList.Count)];
                }
                return null;
            }

            return _actorList[Random.Range(0, _actorList.Count)];
        }

        /// <summary>
        /// Takes the speaker from the opening topic, if there is one, instead of waiting for a
        /// topic change.
        /// </summary>
        private void HandleConversationStartedEvent(IConversation conversation)
        {
            conversation.OnConversationTopicChangedEvent += HandleTopicChangedEvent;
            if (conversation.CurrentTopic != null)
            {
                _talkingActor = conversation.CurrentTopic.Actor;
            }
        }

        /// <summary>
        /// Zeroing the timer forces a fresh random pick the next time this actor speaks.
        /// </summary>
        private void HandleConversationEndedEvent(IConversation conversation)
        {
            conversation.OnConversationTopicChangedEvent -= HandleTopicChangedEvent;
            _randomLookAtTimeLeft = 0;
        }

        /// <summary>
        /// A conversation with no current topic clears the speaker, which makes
        /// DetermineLookAtTarget return no target.
        /// </summary>
        private void HandleTopicChangedEvent(IConversation conversation)
        {
            if (conversation.CurrentTopic != null)
            {
                _talkingActor = conversation.CurrentTopic.Actor;
            }
            else
            {
                _talkingActor = null;
            }
        }
    }
}
