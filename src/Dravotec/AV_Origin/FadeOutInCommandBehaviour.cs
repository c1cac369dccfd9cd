/*
 * Drives a FadeInOutCommand created when gameplay starts from the game's fader, _fadeTime, the
 * half-way commands and a final 0f argument. Update ticks the command only while it is executing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class FadeOutInCommandBehaviour : CommandBehaviour
    {
        [SerializeField] float _fadeTime = 1f;
        [SerializeField] private List<CommandBehaviour> _halfWayCommands = null;

        private FadeInOutCommand _command;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                // ConvertAll only upcasts each CommandBehaviour to ICommand; the list must be
                // assigned in the inspector.
                _command = new FadeInOutCommand(gameState.GameplayBehaviour.fadeBehaviour.Fader, _fadeTime, _halfWayCommands.ConvertAll<ICommand>((CommandBehaviour c) => { return c; }), 0f);
            });
        }

        private void Update()
        {
            if (_command != null && _command.IsExecuting)
            {
                _command.Update();
            }
        }

        protected override void DoExecute()
        {
            if (_command != null)
            {
                // A second execution during a running fade stops it and starts a fresh one rather
                // than queueing.
                if (_command.IsExecuting)
                {
                    _command.Stop();
                }
                _command.Execute();
            }
        }
    }
}
