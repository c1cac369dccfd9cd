/*
 * Drives a conversation through three phases that share one command cursor: the start commands,
 * the topic chain and the end commands. OnUpdate must be called each frame while the conversation
 * is in progress. Each call updates the running command, moves the command list on and updates the
 * current topic. Topics move on by raising their change event, and commands by raising their done
 * event. Finish is reached after the end commands or through Stop; it lets the actors exit and
 * clears IsInProgress.
 */
using System;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A conversation that runs its start commands one after another, then its chain of topics
    /// from the first, each topic naming the next, then its end commands.
    /// </summary>
    public class Conversation : IConversation
    {
        public event ContextEventHandler<IConversation> OnConversationStartedEvent;
        public event ContextEventHandler<IConversation> OnConversationTopicChangedEvent;
        public event ContextEventHandler<IConversation> OnConversationEndedEvent;

        /// <summary>
        /// The first topic may be null; the start commands then lead straight into the end
        /// commands.
        /// </summary>
        public Conversation(List<IDialogueActor> actors, ITopic firstTopic, List<ILatentCommand> startCommands, List<ILatentCommand> endCommands, bool blocksInput, bool isRadioConversation)
        {
            if (actors == null)
            {
                throw new ArgumentNullException("actors");
            }

            if (startCommands == null)
            {
                throw new ArgumentNullException("startCommands");
            }

            if (endCommands == null)
            {
                throw new ArgumentNullException("endCommands");
            }

            Actors = actors;
            BlocksInput = blocksInput;
            IsRadioConversation = isRadioConversation;
            _firstTopic = firstTopic;
            _startCommands = startCommands;
            _endCommands = endCommands;
        }

        public bool IsInProgress { get; private set; }

        public bool BlocksInput { get; private set; }

        public bool IsRadioConversation { get; private set; }

        public ITopic CurrentTopic { get; private set; }

        public List<IDialogueActor> Actors { get; private set; }

        public void Start()
        {
            if (IsInProgress)
            {
                throw new InvalidOperationException("Unable to start a conversation that is in progress.");
            }

            IsInProgress = true;
            for (int i = 0; i < Actors.Count; ++i)
            {
                Actors[i].EnterConversation();
            }

            EventHelper.RaiseEvent<IConversation>(this, OnConversationStartedEvent);
            // If every command is done as it executes and there is no topic, the whole
            // conversation, end commands included, completes before Start returns.
            RunCommands(_startCommands, () => ChangeTopic(_firstTopic));
        }

        /// <summary>
        /// Stops the running command and topic at once; the end commands do not run.
        /// </summary>
        public void Stop()
        {
            if (!IsInProgress)
            {
                return;
            }

            // The list is cleared first, and the handler is removed before Stop. Together these
            // keep a done event raised by the stopping command from starting the next command.
            _commands = null;
            if (_runningCommand != null)
            {
                ILatentCommand command = _runningCommand;
                _runningCommand = null;
                command.doneEvent -= HandleCommandDoneEvent;
                command.Stop();
            }

            if (CurrentTopic != null)
            {
                ITopic topic = CurrentTopic;
                CurrentTopic = null;
                // Removed first so a change event raised while stopping does not start the next
                // topic.
                topic.OnChangeTopicEvent -= HandleChangeTopicEvent;
                if (topic.IsStarted)
                {
                    topic.Stop();
                }
            }

            Finish();
        }

        public void OnUpdate()
        {
            if (!IsInProgress)
            {
                return;
            }

            if (_runningCommand != null)
            {
                _runningCommand.Update();
            }

            // Runs after the command's update, so a command that finishes there is followed by the
            // next one in the same frame.
            ContinueCommands();

            if (CurrentTopic != null)
            {
                CurrentTopic.OnUpdate();
            }
        }

        private void ChangeTopic(ITopic topic)
        {
            CurrentTopic = topic;
            if (topic != null)
            {
                // Subscribed before Start so a topic that changes during Start is still followed.
                topic.OnChangeTopicEvent += HandleChangeTopicEvent;
                topic.Start();
            }

            // Raised for a null topic too, before the end commands run.
            EventHelper.RaiseEvent<IConversation>(this, OnConversationTopicChangedEvent);

            if (topic == null)
            {
                RunCommands(_endCommands, Finish);
            }
        }

        private void HandleChangeTopicEvent(object sender, ChangeTopicEventArgs e)
        {
            e.CurrentTopic.OnChangeTopicEvent -= HandleChangeTopicEvent;
            // A topic that is no longer current is unsubscribed but does not move the conversation
            // on.
            if (e.CurrentTopic == CurrentTopic)
            {
                ChangeTopic(e.NextTopic);
            }
        }

        private void Finish()
        {
            for (int i = 0; i < Actors.Count; ++i)
            {
                Actors[i].ExitConversation();
            }

            IsInProgress = false;
            EventHelper.RaiseEvent<IConversation>(this, OnConversationEndedEvent);
        }

        private void RunCommands(List<ILatentCommand> commands, Action commandsDone)
        {
            _commands = commands;
            _commandIndex = 0;
            _commandsDone = commandsDone;
            ContinueCommands();
        }

        /// <summary>
        /// A command may be done as soon as it executes, so the next one follows in the same call.
        /// </summary>
        private void ContinueCommands()
        {
            // For example, take start commands A and B, where A is done in Execute. A's done event
            // clears the slot, and the loop executes B at once. If B is latent, the loop stops
            // until B's done event and the next update.
            while (_runningCommand == null && _commands != null)
            {
                if (_commandIndex >= _commands.Count)
                {
                    // The state is cleared before the callback because that callback may start the
                    // end commands through RunCommands. Clearing it afterwards would wipe them.
                    Action commandsDone = _commandsDone;
                    _commands = null;
                    _commandsDone = null;
                    commandsDone();
                    return;
                }

                ILatentCommand command = _commands[_commandIndex++];
                _runningCommand = command;
                command.doneEvent += HandleCommandDoneEvent;
                command.Execute();
            }
        }

        private void HandleCommandDoneEvent(ILatentCommand command)
        {
            command.doneEvent -= HandleCommandDoneEvent;
            // A done event from any other command leaves the running slot alone.
            if (command == _runningCommand)
            {
                _runningCommand = null;
            }
        }

        private readonly ITopic _firstTopic;
        private readonly List<ILatentCommand> _startCommands;
        private readonly List<ILatentCommand> _endCommands;
        /// <summary>
        /// Null when no command list is running; at most one command runs at a time.
        /// </summary>
        private List<ILatentCommand> _commands;
        private int _commandIndex;
        private Action _commandsDone;
        private ILatentCommand _runningCommand;
    }
}
