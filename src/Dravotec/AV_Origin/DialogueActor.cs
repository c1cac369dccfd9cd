/*
 * Tracks the actor's part in a conversation through flags and events. StartTopic and StopTopic
 * bracket a topic. SayLine begins a line, which ends either when OnUpdate sees the audio strategy
 * done or when StopSayLine cuts it short; both paths end in EndSayLine. EnterCutsceneConversation
 * and ExitConversation(bool) save and restore the root's pose. OnUpdate has to be called every
 * frame for lines to finish on their own.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// An actor taking part in conversations: says its lines through its audio strategy and moves
    /// its root to the place of a cutscene conversation and back.
    /// </summary>
    public class DialogueActor : IDialogueActor
    {
        /// <summary>
        /// Raised both when a line plays through and when it is stopped early, because both paths
        /// go through EndSayLine.
        /// </summary>
        public event ContextEventHandler<IDialogueActor> OnSayLineCompletedEvent;
        public event ContextEventHandler<IDialogueActor> OnActorEnteringCutsceneConversationEvent;
        public event ContextEventHandler<IDialogueActor> OnActorEnterCutseneConversationEvent;
        public event ContextEventHandler<IDialogueActor> OnActorExitCutsceneConversationEvent;
        public event ContextEventHandler<IDialogueActor> OnActorTopicStarted;
        public event ContextEventHandler<IDialogueActor> OnActorTopicEnded;

        public DialogueActor(string nameKey, Transform root, bool overrideLocalizationKey, string localizationKey, IDialogueActorAudioStrategy audioStrategy, bool canBeLookedAt, Vector3 lookAtOffset)
        {
            if (string.IsNullOrEmpty(nameKey))
            {
                // An empty key is rejected as well, with the same exception type as a null one.
                throw new ArgumentNullException("nameKey");
            }

            if (root == null)
            {
                throw new ArgumentNullException("root");
            }

            if (audioStrategy == null)
            {
                throw new ArgumentNullException("audioStrategy");
            }

            NameKey = nameKey;
            // The shown name is looked up in the dialogues category under localizationKey when
            // overrideLocalizationKey is true, and under nameKey otherwise.
            Name = new LocalizedString(overrideLocalizationKey ? localizationKey : nameKey, AVLocalization.dialoguesLocalizationCategory);
            CanBeLookedAt = canBeLookedAt;
            LookTarget = new TransformLookTarget(root, lookAtOffset);
            _root = root;
            _audioStrategy = audioStrategy;
        }

        public string NameKey { get; private set; }

        public IString Name { get; private set; }

        public bool IsExecutingTopic { get; private set; }

        public float CurrentTopicTime
        {
            // Read straight from the audio strategy; the actor keeps no timing of its own.
            get { return _audioStrategy.CurrentTopicTime; }
        }

        public bool IsInConversation { get; private set; }

        public bool IsInCutsceneConversation { get; private set; }

        public bool CanBeLookedAt { get; private set; }

        public ILookTarget LookTarget { get; private set; }

        public void StartTopic()
        {
            IsExecutingTopic = true;
            EventHelper.RaiseEvent<IDialogueActor>(this, OnActorTopicStarted);
        }

        public void StopTopic()
        {
            // A topic stopped mid-line stops the audio and raises the line-completed event before
            // the topic-ended event.
            if (_isSayingLine)
            {
                StopSayLine();
            }

            IsExecutingTopic = false;
            EventHelper.RaiseEvent<IDialogueActor>(this, OnActorTopicEnded);
        }

        public void SayLine(AudioTopicResource audioResource)
        {
            if (audioResource == null)
            {
                throw new ArgumentNullException("audioResource");
            }

            _audioStrategy.PlayAudioClip(audioResource.Audio);
            // This flag is what OnUpdate and StopSayLine test; the line counts as pending until
            // one of them calls EndSayLine.
            _isSayingLine = true;
        }

        public void StopSayLine()
        {
            // Without this return, the completed event would be raised when no line was playing.
            if (!_isSayingLine)
            {
                return;
            }

            _audioStrategy.Stop();
            EndSayLine();
        }

        public void EnterConversation()
        {
            IsInConversation = true;
        }

        public void ExitConversation()
        {
            // Clears only the conversation flag; a cutscene pose is left as it is.
            IsInConversation = false;
        }

        /// <summary>
        /// The pose before the first cutscene conversation is kept to return to.
        /// </summary>
        public void EnterCutsceneConversation(Transform targetLocation)
        {
            if (targetLocation == null)
            {
                throw new ArgumentNullException("targetLocation");
            }

            // The entering event comes before the move and the enter event after it, so listeners
            // can act on the old pose and then on the new one.
            EventHelper.RaiseEvent<IDialogueActor>(this, OnActorEnteringCutsceneConversationEvent);

            // Only the pose from outside any cutscene is saved. For example, entering cutscene A
            // and then B without exiting keeps the pose from before A, so returning goes there.
            if (!IsInCutsceneConversation)
            {
                _returnPosition = _root.position;
                _returnRotation = _root.rotation;
            }

            _root.position = targetLocation.position;
            _root.rotation = targetLocation.rotation;
            IsInCutsceneConversation = true;

            EventHelper.RaiseEvent<IDialogueActor>(this, OnActorEnterCutseneConversationEvent);
        }

        public void ExitConversation(bool teleportBack)
        {
            // The conversation flag is cleared even when the actor is not in a cutscene.
            ExitConversation();

            if (!IsInCutsceneConversation)
            {
                return;
            }

            // With teleportBack false the root stays at the cutscene location, and the next
            // cutscene entry saves that place as its return pose.
            if (teleportBack)
            {
                _root.position = _returnPosition;
                _root.rotation = _returnRotation;
            }

            IsInCutsceneConversation = false;
            EventHelper.RaiseEvent<IDialogueActor>(this, OnActorExitCutsceneConversationEvent);
        }

        /// <summary>
        /// Ends the line once the audio strategy has played it through.
        /// </summary>
        public void OnUpdate()
        {
            // Depends on being polled; without OnUpdate a line never completes unless StopSayLine
            // is called.
            if (_isSayingLine && _audioStrategy.IsDonePlaying)
            {
                EndSayLine();
            }
        }

        private void EndSayLine()
        {
            // The flag and clip are cleared before the event, so a handler that calls SayLine
            // starts a new line that nothing here undoes afterwards.
            _isSayingLine = false;
            _audioStrategy.ClearClip();
            EventHelper.RaiseEvent<IDialogueActor>(this, OnSayLineCompletedEvent);
        }

        private readonly Transform _root;
        private readonly IDialogueActorAudioStrategy _audioStrategy;
        private bool _isSayingLine;
        private Vector3 _returnPosition;
        private Quaternion _returnRotation;
    }
}
