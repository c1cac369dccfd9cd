/*
 * Shows the current conversation line as "Actor: line" under a subtitle root that Update switches
 * on and off each frame. For topics whose key appears in the serialized multiline settings, it
 * shows whichever subline's timestamp the topic's current time passed most recently; other topics
 * show their single Line. Awake builds the key lookup. The conversation controller and the
 * subtitle setting come from the gameplay-started callback, so nothing is shown before gameplay
 * starts.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Controls subtitles and supports multi-line topics by adding timestamps to parts of a topic subtitle
	/// </summary>
    public class SubtitleDialogueViewBehaviour : MonoBehaviour
    {
        [Serializable]
        private class MultilineSubtitleSettings
        {
            public string TopicKey;
            public MultilineSubtitleSubline[] Sublines;
            
            public void Initialize()
            {
                for (int i = 0; i < Sublines.Length; ++i)
                {
                    Sublines[i].Initialize();
                }
            }

            /// <summary>
            /// Picks the subline with the largest timestamp not greater than timeStamp, so array
            /// order does not matter; with sublines at 0, 2.5 and 5, a time of 3 selects the 2.5
            /// subline. Equal timestamps keep the earlier entry, and a time before every timestamp
            /// returns null, which clears the text.
            /// </summary>
            public IString GetSubtitle(float timeStamp)
            {
                MultilineSubtitleSubline currentSubline = null;

                for (int i = 0; i < Sublines.Length; ++i)
                {
                    if (timeStamp >= Sublines[i].Timestamp)
                    {
                        if (currentSubline == null || Sublines[i].Timestamp > currentSubline.Timestamp)
                        {
                            currentSubline = Sublines[i];
                        }
                    }
                }

                return currentSubline == null ? null : currentSubline.LocalizedSubtitle;
            }
        }

        [Serializable]
        private class MultilineSubtitleSubline
        {
            public string SubtitleKey;
            public float Timestamp;

            private IString _localizedSubtitle;

            public IString LocalizedSubtitle
            {
                get
                {
                    // The localized string is created on first access from SubtitleKey in the
                    // "dialogues" table and reused afterwards.
                    return _localizedSubtitle ?? (_localizedSubtitle = new LocalizedString(SubtitleKey, "dialogues"));
                }
            }

			public void Initialize()
			{
				
			}
        }

        #region MonoBehaviour
        private void Awake()
        {
            for (int i = 0; i < _multilineTopicSettings.Length; ++i)
            {
                _multilineTopicSettings[i].Initialize();
            }

            ProcessMultilineSubtitles();
        }

        private void ProcessMultilineSubtitles()
        {
            // Maps each topic key to its settings for the lookup in Update.
            _multilineSubtitlesByKey = new Dictionary<string, MultilineSubtitleSettings>();

            for (int i = 0; i < _multilineTopicSettings.Length; ++i)
            {
                if (_multilineSubtitlesByKey.ContainsKey(_multilineTopicSettings[i].TopicKey))
                {
                    Debug.LogWarning(string.Format("[MultilineSubtitles] A subtitle setting for key {0} is already added.", _multilineTopicSettings[i].TopicKey));
                }

                _multilineSubtitlesByKey.Add(_multilineTopicSettings[i].TopicKey, _multilineTopicSettings[i]);
            }
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _conversationController = gameState.ConversationController;
                _subtitleSetting = gameState.UserSettings.EnableSubtitles;

            });
        }

        private void Update()
        {
            if (_conversationController == null)
            {
                return;
            }

            if (_subtitleSetting == null)
            {
                return;
            }

            // Captions need the user setting on, a conversation and a topic in progress, the topic
            // started and playing, and a nonzero topic time; the time check hides the caption
            // while the topic time is still exactly 0.
            bool isCaptionActive = _subtitleSetting.CurrentValue && _conversationController.ConversationInProgress && _conversationController.Conversation.IsInProgress &&
                                    _conversationController.Conversation.CurrentTopic != null && _conversationController.Conversation.CurrentTopic.IsStarted
                                    && _conversationController.Conversation.CurrentTopic.IsPlaying && _conversationController.Conversation.CurrentTopic.CurrentTopicTime != 0.0f;

            // The root is set every frame, so it turns off as soon as any condition fails.
            _subtitleRoot.SetActive(isCaptionActive);

            if (isCaptionActive && _conversationController.Conversation.IsInProgress && _conversationController.Conversation.CurrentTopic != null)
            {
                string topicKey = _conversationController.Conversation.CurrentTopic.Key;

                MultilineSubtitleSettings subtitleSettings = null;
                if (_multilineSubtitlesByKey.TryGetValue(topicKey, out subtitleSettings))
                {
                    SetSubtitle(subtitleSettings.GetSubtitle(_conversationController.Conversation.CurrentTopic.CurrentTopicTime));
                }
                else
                {
                    SetSubtitle(_conversationController.Conversation.CurrentTopic.IsStarted ? _conversationController.Conversation.CurrentTopic.Line : null);
                }
            }
        }

        private void SetSubtitle(IString line)
        {
            if (line == null)
            {
                // A null line blanks the text while leaving the root's active state to Update.
                _subtitleText.SetLocalization(string.Empty);
                return;
            }

            // The speaker's localized name and the line fill the "{0}: {1}" pattern, with the
            // actor taken from the current topic at the time of the call.
            _subtitleText.SetLocalization("{0}: {1}", new IString[] { _conversationController.Conversation.CurrentTopic.Actor.Name, line });
        }
        #endregion

        #region Private
        [SerializeField]
        [Header("Components")]
        private GameObject _subtitleRoot;

        [SerializeField]
        private LocalizedText _subtitleText;

        [SerializeField]
        [Header("Settings")]
        private MultilineSubtitleSettings[] _multilineTopicSettings;

        private IConversationController _conversationController;
        private BooleanSetting _subtitleSetting;
        private Dictionary<string, MultilineSubtitleSettings> _multilineSubtitlesByKey;
        #endregion
    }
}
