/*
 * Runs one line of dialogue through a load, play and end cycle. Start triggers loading of the
 * topic's resources. OnUpdate, which accumulates Time.deltaTime and so is driven once per frame,
 * waits until no resource is still loading or until the load time limit passes, then begins
 * playing by executing the start commands and telling the actor. Playback ends when every start
 * command that overrides the default topic time reports done, or else when a timer based on the
 * line's length runs out. Ending stops the topic, runs the end commands, and raises the ended
 * event and a change-topic event naming the next topic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Represents the data of a single dialogue topic.
	/// </summary>
    public class Topic : ITopic
    {
        #region Events
        public event ContextEventHandler<ITopic> OnTopicStartedEvent;
        public event ContextEventHandler<ITopic> OnTopicEndedEvent;
        /// <summary>
        /// Raised after the ended event; it carries this topic and the next topic, which may be
        /// null.
        /// </summary>
        public event EventHandler<ChangeTopicEventArgs> OnChangeTopicEvent;
        #endregion

        #region Interface
        public IDialogueActor Actor
        {
            get;
            private set;
        }

        public bool IsStarted
        {
            get;
            private set;
        }

        public bool IsPlaying
        {
            get;
            private set;
        }

        public bool IsLoading
        {
            get;
            private set;
        }

        public bool IsLoaded
        {
            get;
            private set;
        }

        public IString Line
        {
            get;
            private set;
        }

        public string Key
        {
            get;
            private set;
        }

        /// <summary>
        /// Without overriding commands, the time is progress times letters times 0.1 seconds, so a
        /// 40 letter line at progress 0.25 gives 1 second. Otherwise the first overriding start
        /// command supplies the time, and 0 is returned when none overrides.
        /// </summary>
        public float CurrentTopicTime 
        {
            get
            {
                if (!_topicTimeOverrideByCommands)
                {
                    return _noAudioTopicProgress * (Line.Text == null ? 20.0f : Line.Text.Length) * TIME_PER_TOPIC_LETTER;
                }

                for (int i = 0; i < _startCommands.Count; ++i)
                {
                    if (_startCommands[i].OverridesDefaultTopicTime)
                    {
                        return _startCommands[i].CurrentTopicTime;
                    }
                }
                return 0f;
            }
        }


        public void Load()
        {
            if (IsLoading)
            {
                throw new InvalidOperationException("Unable to load topic when IsLoading is true.");
            }

            if (IsLoaded)
            {
                throw new InvalidOperationException("Unable to load topic when IsLoading is true.");
            }

            // Only resources that are neither loading nor loaded are asked to load, and the load
            // timer restarts at 0.
            for (int i = 0; i < _topicResources.Count; ++i)
            {
                if (!_topicResources[i].IsLoading && !_topicResources[i].IsLoaded)
                {
                    _topicResources[i].Load();
                }
            }

            IsLoading = true;
            IsLoaded = false;
            _currentLoadTime = 0f;
        }

        public void StopLoading()
        {
            if (!IsLoading)
            {
                throw new InvalidOperationException("Unable to stop loading topic when it IsLoading is false.");
            }

            for (int i = 0; i < _topicResources.Count; ++i)
            {
                if (_topicResources[i].IsLoading)
                {
                    _topicResources[i].StopLoading();
                }
            }

            // IsLoaded is left unchanged here; OnUpdate sets it to true after a timeout even
            // though loading was stopped.
            IsLoading = false;
            _currentLoadTime = 0f;
        }

        public void Unload()
        {
            if (!IsLoading && !IsLoaded)
            {
                throw new InvalidOperationException("Unable to unload topic when it is load loading or loaded.");
            }

            // Resources still loading are stopped rather than unloaded.
            for (int i = 0; i < _topicResources.Count; ++i)
            {
                if (_topicResources[i].IsLoading)
                {
                    _topicResources[i].StopLoading();
                }
                else if (_topicResources[i].IsLoaded)
                {
                    _topicResources[i].Unload();
                }
            }

            IsLoading = false;
            IsLoaded = false;
            _currentLoadTime = 0f;
        }

        public void Start()
        {
            if (IsStarted)
            {
                throw new InvalidOperationException("Unable to start topic when IsStarted is true.");
            }

            // Start does not begin playback; OnTopicStartedPlaying runs from OnUpdate once loading
            // completes or times out.
            if (!IsLoading && !IsLoaded)
            {
                Load();
            }

            _noAudioTopicProgress = 0f;
            IsStarted = true;
        }

        public void Stop()
        {
            if (!IsStarted)
            {
                throw new InvalidOperationException("Unable to play topic when IsStarted is true.");
            }

            if (IsLoading || IsLoaded)
            {
                Unload();
            }

            // Progress is set to 1, so in the default timing mode CurrentTopicTime reports the
            // full text-based duration after stopping.
            _noAudioTopicProgress = 1f;
            IsStarted = false;
            IsPlaying = false;

            if (Actor.IsExecutingTopic)
            {
                Actor.StopTopic();	
            }

            // Stop all topic commands
            for (int i = _executingCommands.Count - 1; i >= 0; --i)
            {
                // Iterating backwards keeps the indices valid if a command's done handler removes
                // it from _executingCommands while it stops.
                _executingCommands[i].Stop();
            }

            // Execute end commands
            for (int i = 0; i < _endCommands.Count; ++i)
            {
                // End commands are executed on every Stop, whether it comes from the caller, from
                // Skip or from the topic ending on its own.
                _endCommands[i].Execute();
            }
        }

        public void Skip()
        {
            // Skipping only acts while playing and goes through the normal end path, so the end
            // commands and both events still run.
            if (IsPlaying)
            {
                OnTopicEnded();
            }
        }
        #endregion

        #region Topic
        public Topic(IDialogueActor actor, string key, IString line, List<ITopicCommand> startCommands, List<ICommand> endCommands, List<ITopicResource> topicResources, ITopic nextTopic, float maxResourceLoadTime = 1.0f)
        {
            if (actor == null)
            {
                throw new ArgumentNullException("actor");
            }

            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            if (line == null)
            {
                throw new ArgumentNullException("line");
            }

            if (startCommands == null)
            {
                throw new ArgumentNullException("startCommands");
            }

            if (endCommands == null)
            {
                throw new ArgumentNullException("endCommands");
            }

            if (topicResources == null)
            {
                throw new ArgumentNullException("topicResources");
            }

            // The command and resource lists are stored as given, not copied, so later changes by
            // the caller affect this topic.
            this.Actor = actor;
            this.Key = key;
            this.Line = line;
            this._startCommands = startCommands;
            this._endCommands = endCommands;
            this._topicResources = topicResources;
            this._nextTopic = nextTopic;
            this._maxResourcesLoadTime = maxResourceLoadTime;

            _executingCommands = new List<ITopicCommand>();
            _waitForExecutionDoneCommands = new List<ITopicCommand>();
        }

        public void OnUpdate()
        {
            // A resource counts as finished once it is no longer loading, whether or not it ended
            // up loaded.
            if (IsLoading)
            {
                bool allResourcesLoaded = true;
                for (int i = 0; i < _topicResources.Count; ++i)
                {
                    if (_topicResources[i].IsLoading)
                    {
                        allResourcesLoaded = false;
                        break;
                    }
                }

                if (allResourcesLoaded)
                {
                    IsLoading = false;
                    IsLoaded = true;

                    OnTopicStartedPlaying();
                }
                else
                {
                    // With the default limit of 1 second at 60 frames per second, the timeout
                    // fires on about the 61st frame, after which playback starts with whatever did
                    // load.
                    _currentLoadTime += Time.deltaTime;
                    if (_currentLoadTime > _maxResourcesLoadTime)
                    {
                        StopLoading();
                        IsLoaded = true;

                        OnTopicStartedPlaying();
                    }
                }
            }

            // When the topic is started, this also runs in the same call in which loading
            // finishes, so commands receive their first Update on that frame.
            if (IsStarted && IsLoaded)
            {
                // Backward iteration tolerates commands removing themselves through
                // HandleCommandDoneEvent during Update.
                for (int i = _executingCommands.Count - 1; i >= 0; --i)
                {
                    _executingCommands[i].Update();
                }

                if (_topicTimeOverrideByCommands)
                {
                    if (_waitForExecutionDoneCommands.Count == 0)
                    {
                        OnTopicEnded();
                    }
                }
                else
                {
                    // Each letter adds 0.1 seconds, so a 30 letter line lasts 3 seconds and each
                    // frame adds deltaTime divided by 3 to the progress, capped at 1.
                    float topicTime = ((Line.Text == null ? 10.0f : Line.Text.Length) * TIME_PER_TOPIC_LETTER);
                    _noAudioTopicProgress = Mathf.Min(_noAudioTopicProgress + Time.deltaTime / topicTime, 1.0f);

                    if (_noAudioTopicProgress >= 1f)
                    {
                        OnTopicEnded();
                    }
                }
            }
        }

        private void OnTopicStartedPlaying()
        {
            // The started event is raised before the command lists are reset and the start
            // commands run.
            EventHelper.RaiseEvent(this, OnTopicStartedEvent);

            _executingCommands.Clear();
            _waitForExecutionDoneCommands.Clear();
            _topicTimeOverrideByCommands = false;

            for (int i = 0; i < _startCommands.Count; ++i)
            {
                if (_startCommands[i].OverridesDefaultTopicTime)
                {
                    _waitForExecutionDoneCommands.Add(_startCommands[i]);
                    _startCommands[i].doneEvent += HandleOverrideCommandDoneEvent;
                    _topicTimeOverrideByCommands = true;
                }

                _executingCommands.Add(_startCommands[i]);
                // Handlers are attached before Execute, so a command that finishes during Execute
                // is still removed from the lists.
                _startCommands[i].doneEvent += HandleCommandDoneEvent;
                _startCommands[i].Execute();
            }

            Actor.StartTopic();
            IsPlaying = true;
        }

        private void OnTopicEnded()
        {
            // IsPlaying is cleared first. Stop then unloads, stops the commands and runs the end
            // commands before the ended and change-topic events are raised.
            IsPlaying = false;

            this.Stop();
            EventHelper.RaiseEvent(this, OnTopicEndedEvent);
            EventHelper.RaiseEvent(this, OnChangeTopicEvent, new ChangeTopicEventArgs(this, _nextTopic));
        }

        private void HandleCommandDoneEvent(ILatentCommand command)
        {
            ITopicCommand topicCommand = command as ITopicCommand;
            if (topicCommand != null)
            {
                // Unsubscribing keeps a later run of this topic from attaching the same handler
                // twice.
                topicCommand.doneEvent -= HandleCommandDoneEvent;
                _executingCommands.Remove(topicCommand);
            }
        }

        private void HandleOverrideCommandDoneEvent(ILatentCommand command)
        {
            ITopicCommand topicCommand = command as ITopicCommand;
            if (topicCommand != null)
            {
                topicCommand.doneEvent -= HandleOverrideCommandDoneEvent;
                // When this empties the wait list, the next OnUpdate ends the topic.
                _waitForExecutionDoneCommands.Remove(topicCommand);
            }
        }
        #endregion

        #region Private
        private const float TIME_PER_TOPIC_LETTER = 0.1f;

        
        private readonly List<ITopicCommand> _startCommands;
        private readonly List<ICommand> _endCommands;
        private readonly List<ITopicResource> _topicResources;
        private readonly ITopic _nextTopic;
        private readonly float _maxResourcesLoadTime;
        private readonly List<ITopicCommand> _executingCommands;
        private bool _topicTimeOverrideByCommands;
        private readonly List<ITopicCommand> _waitForExecutionDoneCommands;

        private float _currentLoadTime;
        /// <summary>
        /// Fraction from 0 to 1 of the default text-based duration; Start resets it to 0 and Stop
        /// sets it to 1.
        /// </summary>
        public float _noAudioTopicProgress;
        #endregion
    }
}
