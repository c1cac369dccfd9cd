/*
 * Plays one fade over the full fadeTime: a fade out by default, or a fade in when reverseFade is
 * set. When the fader reports it is done, the given commands run in list order and the command
 * finishes. With a fadeTime of zero or less no fade starts, and the commands run and doneEvent is
 * raised inside Execute. Update is empty because progress is driven by the fader's
 * doneFadingEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class FadeOutCommand : ILatentCommand {
        private readonly Fader _fader;
        private readonly float _fadeTime;
        private readonly List<ICommand> _commands;
        private readonly bool _reverseFade;

        public FadeOutCommand(Fader fader, float fadeTime, List<ICommand> commands, bool reverseFade = false) {
            if(fader == null) {
                throw new ArgumentNullException("fader");
            }

            if(commands == null) {
                throw new ArgumentNullException("commands");
            }

            _fader = fader;
            _fadeTime = fadeTime;
            _reverseFade = reverseFade;
            _commands = commands;
        }

        public event ContextEventHandler<ILatentCommand> doneEvent;

        public bool IsExecuting { get; private set;}

        public void Execute() {
            // A repeat Execute while a fade is running returns early, which keeps the handler from
            // being subscribed twice.
            if(IsExecuting) {
                return;
            }

            IsExecuting = true;

            if(_fadeTime <= 0f) {
                ExecuteCommands();
                Stop();
            }
            else {
                _fader.doneFadingEvent += HandleDoneFadingEvent;

                if(_reverseFade) {
                    _fader.FadeIn(_fadeTime);
                }
                else {
                    _fader.FadeOut(_fadeTime);
                }
            }
        }

        public void Update() {

        }

        public void Stop() {
            // Unsubscribing here also covers an early Stop, so a fade that finishes later does not
            // run the commands.
            _fader.doneFadingEvent -= HandleDoneFadingEvent;
            IsExecuting = false;
            EventHelper.RaiseEvent( this, doneEvent );
        }

        private void ExecuteCommands() {
            for(int i = 0; i < _commands.Count; i++) {
                _commands[i].Execute();
            }
        }

        private void HandleDoneFadingEvent (object sender, EventArgs e) {
            ExecuteCommands();
            Stop();
        }
    }
}
