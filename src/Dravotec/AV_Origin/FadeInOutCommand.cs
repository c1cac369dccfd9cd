/*
 * Fades the screen out, runs a list of commands while it is dark, then fades back in, splitting
 * fadeTime evenly between the two fades. Execute starts the fade out and subscribes to
 * doneFadingEvent. The halfway handler either runs the commands at once or starts a black-time
 * countdown that Update decrements. When the countdown ends, the commands run and the fade in
 * starts under a second handler that ends the command.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class FadeInOutCommand : ILatentCommand {
        private readonly Fader _fader;
        private readonly float _fadeTime;
        private readonly float _blackTime;
        private readonly List<ICommand> _halfWayCommands;

        private bool _isCountingBlackTime;
        private float _blackTimeLeft;

        public FadeInOutCommand( Fader fader, float fadeTime, List<ICommand> halfWayCommands, float blackTime = 0) {
            if(fader == null) {
                throw new ArgumentNullException("fader");
            }

            if(halfWayCommands == null) {
                throw new ArgumentNullException("halfWayCommands");
            }

            _fader = fader;
            _fadeTime = fadeTime;
            _halfWayCommands = halfWayCommands;
            _blackTime = blackTime;
        }

        public event ContextEventHandler<ILatentCommand> doneEvent;

        public bool IsExecuting { get; private set; }

        public void Execute() {
            // Ignores re-entry so the handlers are not subscribed twice while a fade is under way.
            if(IsExecuting) {
                return;
            }
            IsExecuting = true;

            if(_fadeTime <= 0f) {
                ExecuteCommands();
                Stop();
            }
            else {
                _fader.doneFadingEvent += HandleFadeHalfWayEvent;
                // Example: fadeTime 2 and blackTime 1 give a 1 second fade out, 1 second of black,
                // then a 1 second fade in.
                _fader.FadeOut(_fadeTime / 2f);
            }
        }

        public void Update() {
            if(_isCountingBlackTime) {
                _blackTimeLeft -= Time.deltaTime;

                if(_blackTimeLeft <= 0f) {
                    _isCountingBlackTime = false;
                    ExecuteCommands();
                    _fader.doneFadingEvent += HandleDoneFadingEvent;
                    _fader.FadeIn(_fadeTime / 2f);
                }
            }
        }

        public void Stop() {
            _fader.doneFadingEvent -= HandleFadeHalfWayEvent;
            _fader.doneFadingEvent -= HandleDoneFadingEvent;

            IsExecuting = false;
            EventHelper.RaiseEvent(this, doneEvent);
        }

        private void ExecuteCommands() {
            for(int i = 0; i < _halfWayCommands.Count; i++) {
                _halfWayCommands[i].Execute();
            }
        }

        private void HandleFadeHalfWayEvent (object sender, EventArgs e) {
            _fader.doneFadingEvent -= HandleFadeHalfWayEvent;

            // Black times of 0.01 seconds or less count as none. In this path Stop raises
            // doneEvent before the fade in starts, so listeners are notified before the screen
            // fades back in.
            if(_blackTime <= 0.01f) {
                ExecuteCommands();
                Stop();
                _fader.FadeIn(_fadeTime / 2f);
            }
            else {
                _isCountingBlackTime = true;
                _blackTimeLeft = _blackTime;
            }
        }

        private void HandleDoneFadingEvent (object sender, EventArgs e) {
            Stop();
        }
    }
}
