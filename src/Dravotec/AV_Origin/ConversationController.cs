using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Runs one conversation at a time and blocks interactions on the given interactable
    /// controllers while a conversation that blocks input is in progress.
    /// </summary>
    public class ConversationController : IConversationController
    {
        private readonly InteractableController[] _interactableControllers;

        public ConversationController(InteractableController[] interactableControllers)
        {
            if (interactableControllers == null)
            {
                throw new ArgumentNullException("interactableControllers");
            }

            _interactableControllers = interactableControllers;
            for (int i = 0; i < _interactableControllers.Length; i++)
            {
                _interactableControllers[i].AddInteractionBlocker(IsBlockingInteraction);
            }
        }

        public event ContextEventHandler<IConversation> OnConversationStartedEvent;
        public event ContextEventHandler<IConversation> OnConversationEndedEvent;

        public bool ConversationInProgress { get { return Conversation != null; } }

        public IConversation Conversation { get; private set; }

        /// <summary>
        /// A conversation in progress is stopped first.
        /// </summary>
        public void StartConversation(IConversation conversation)
        {
            if (conversation == null)
            {
                throw new ArgumentNullException("conversation");
            }

            if (ConversationInProgress)
            {
                StopConversation();
            }

            Conversation = conversation;
            conversation.OnConversationEndedEvent += HandleConversationEndedEvent;
            conversation.Start();

            // The conversation may have ended while starting, for instance with no topics.
            if (Conversation == conversation)
            {
                EventHelper.RaiseEvent(conversation, OnConversationStartedEvent);
            }
        }

        public void StopConversation()
        {
            if (!ConversationInProgress)
            {
                return;
            }

            IConversation conversation = Conversation;
            if (conversation.IsInProgress)
            {
                conversation.Stop();
            }

            // Stop raises the conversation's ended event, which ends it here as well.
            if (Conversation == conversation)
            {
                EndConversation();
            }
        }

        /// <summary>
        /// A conversation that is no longer in progress is ended here even if it raised no event.
        /// </summary>
        public void OnUpdate()
        {
            if (!ConversationInProgress)
            {
                return;
            }

            Conversation.OnUpdate();

            if (ConversationInProgress && !Conversation.IsInProgress)
            {
                EndConversation();
            }
        }

        public void Dispose()
        {
            StopConversation();

            for (int i = 0; i < _interactableControllers.Length; i++)
            {
                _interactableControllers[i].RemoveInteractionBlocker(IsBlockingInteraction);
            }
        }

        private bool IsBlockingInteraction()
        {
            return ConversationInProgress && Conversation.BlocksInput;
        }

        private void EndConversation()
        {
            IConversation conversation = Conversation;
            conversation.OnConversationEndedEvent -= HandleConversationEndedEvent;
            Conversation = null;

            EventHelper.RaiseEvent(conversation, OnConversationEndedEvent);
        }

        private void HandleConversationEndedEvent(IConversation conversation)
        {
            if (conversation == Conversation)
            {
                EndConversation();
            }
        }
    }
}
