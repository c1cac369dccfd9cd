/*
 * Builds an IConversation from the serialized topics once gameplay starts, and hands it to the
 * game state's conversation controller when StartConversation is called. StartConversation needs
 * the gameplay-started callback to have run already; until then the game state and Conversation
 * are both null. The command lists are collected first, then every conversation and topic modifier
 * found on this object or its children may change them in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A conversation of the scene: its topics are spoken in order, each by the actor named for
    /// it. The command modifiers on this object and its children add their commands to the
    /// conversation and to each topic when gameplay starts.
    /// </summary>
    public class DialogueBehaviour : MonoBehaviour
    {
        [Serializable]
        public class TopicSettings
        {
            public string actorName;
            public string lineKey;
            /// <summary>
            /// The line's audio under Resources; without it the line lasts by its letters.
            /// </summary>
            public string audioResourceName;
            /// <summary>
            /// These are passed to the topic as plain ICommand, while the conversation's own
            /// commands are wrapped in CommandLatentAdapter.
            /// </summary>
            public List<CommandBehaviour> endCommands = new List<CommandBehaviour>();
        }

        [SerializeField]
        private TopicSettings[] _topics = new TopicSettings[0];

        [SerializeField]
        private List<CommandBehaviour> _startCommands = new List<CommandBehaviour>();

        [SerializeField]
        private List<CommandBehaviour> _endCommands = new List<CommandBehaviour>();

        [SerializeField]
        private bool _blocksInput;

        [SerializeField]
        private bool _isRadioConversation;

        private GameState _gameState;

        public IConversation Conversation { get; private set; }

        /// <summary>
        /// Built after the actors have registered and before the conversation's listeners ask
        /// for it.
        /// </summary>
        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _gameState = gameState;
                // Conversation stays null until this callback runs.
                Conversation = CreateConversation(gameState);
            }, GameStartPriorities.lateInteractablesPriority);
        }

        public void StartConversation()
        {
            _gameState.ConversationController.StartConversation(Conversation);
        }

        private IConversation CreateConversation(GameState gameState)
        {
            List<ILatentCommand> startCommands = _startCommands.ConvertAll<ILatentCommand>(c => new CommandLatentAdapter(c));
            List<ILatentCommand> endCommands = _endCommands.ConvertAll<ILatentCommand>(c => new CommandLatentAdapter(c));
            // GetComponentsInChildren includes this object itself. The modifiers run in the
            // returned order and edit the same two lists.
            IConversationCommandModifier[] conversationModifiers = GetComponentsInChildren<IConversationCommandModifier>();
            for (int i = 0; i < conversationModifiers.Length; ++i)
            {
                conversationModifiers[i].ModifyConversationCommands(gameState, startCommands, endCommands);
            }

            ITopicCommandModifier[] topicModifiers = GetComponentsInChildren<ITopicCommandModifier>();
            List<IDialogueActor> actors = new List<IDialogueActor>();
            ITopic nextTopic = null;
            // Topics are built from last to first so that each Topic can be handed the one already
            // built after it. The final nextTopic is the first topic, linked to the rest.
            for (int i = _topics.Length - 1; i >= 0; --i)
            {
                IDialogueActor actor = gameState.GetDialogueActor(_topics[i].actorName);
                // Inserting at the front while walking backwards orders actors by their last
                // appearance. For example, topics by A, B, A give [A], then [B, A], then no
                // change, so the result is [B, A].
                if (!actors.Contains(actor))
                {
                    actors.Insert(0, actor);
                }

                List<ITopicCommand> topicStartCommands = new List<ITopicCommand>();
                List<ICommand> topicEndCommands = _topics[i].endCommands.ConvertAll<ICommand>(c => c);
                List<ITopicResource> topicResources = new List<ITopicResource>();
                // Without an audio name, the topic gets no resource and no say-line command.
                if (!string.IsNullOrEmpty(_topics[i].audioResourceName))
                {
                    AudioTopicResource audio = new AudioTopicResource(_topics[i].audioResourceName, new IResourceLoadStrategy[] { new UnityAsyncAudioResourceLoadStrategy() });
                    topicResources.Add(audio);
                    topicStartCommands.Add(new SayLineTopicCommand(actor, audio));
                }

                for (int j = 0; j < topicModifiers.Length; ++j)
                {
                    // Topic modifiers see the lists after the say-line command has been added.
                    topicModifiers[j].ModifyTopicCommands(gameState, actor, topicStartCommands, topicEndCommands);
                }

                IString line = new LocalizedString(_topics[i].lineKey, AVLocalization.dialoguesLocalizationCategory);
                nextTopic = new Topic(actor, _topics[i].lineKey, line, topicStartCommands, topicEndCommands, topicResources, nextTopic);
            }

            // With no topics, nextTopic is still null here and is passed as the first topic.
            return new Conversation(actors, nextTopic, startCommands, endCommands, _blocksInput, _isRadioConversation);
        }
    }
}
