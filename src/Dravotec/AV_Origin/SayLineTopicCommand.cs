/*
 * Plays one line as a latent topic command. Execute has the actor say the loaded audio and waits
 * for the actor's completion event, which unsubscribes, clears IsExecuting and raises doneEvent.
 * Unloaded audio finishes at once. Stop only asks the actor to stop; doneEvent then comes from the
 * completion handler, if the actor raises it.
 */
using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Has the topic's actor say the line's audio; while the audio is loaded the topic lasts as
    /// long as the line plays, otherwise the topic keeps its letter-based time.
    /// </summary>
    public class SayLineTopicCommand : ITopicCommand
    {
        public SayLineTopicCommand(IDialogueActor actor, AudioTopicResource audioResource)
        {
            if (actor == null)
            {
                throw new ArgumentNullException("actor");
            }

            if (audioResource == null)
            {
                throw new ArgumentNullException("audioResource");
            }

            _actor = actor;
            _audioResource = audioResource;
        }

        public event ContextEventHandler<ILatentCommand> doneEvent;

        public bool IsExecuting { get; private set; }

        public bool OverridesDefaultTopicTime
        {
            get { return _audioResource.IsLoaded; }
        }

        public float CurrentTopicTime
        {
            get { return _actor.CurrentTopicTime; }
        }

        public void Execute()
        {
            // Raised inside Execute itself, so listeners see done before Execute returns.
            if (!_audioResource.IsLoaded)
            {
                EventHelper.RaiseEvent<ILatentCommand>(this, doneEvent);
                return;
            }

            IsExecuting = true;
            // Subscribed before SayLine, so a completion raised during SayLine is still caught.
            _actor.OnSayLineCompletedEvent += HandleSayLineCompletedEvent;
            _actor.SayLine(_audioResource);
        }

        public void Update()
        {
        }

        public void Stop()
        {
            if (IsExecuting)
            {
                _actor.StopSayLine();
            }
        }

        private void HandleSayLineCompletedEvent(IDialogueActor actor)
        {
            // Unsubscribed first, so a later completion from this actor cannot end the command
            // twice.
            _actor.OnSayLineCompletedEvent -= HandleSayLineCompletedEvent;
            IsExecuting = false;
            EventHelper.RaiseEvent<ILatentCommand>(this, doneEvent);
        }

        private readonly IDialogueActor _actor;
        private readonly AudioTopicResource _audioResource;
    }
}
