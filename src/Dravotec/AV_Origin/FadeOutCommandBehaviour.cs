/*
 * Wraps a FadeOutCommand built at gameplay start from the game's fader, the fade time, the listed
 * commands and the reverse flag. Update advances the wrapped command each frame only while it is
 * executing, so the fade progresses without the caller polling it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class FadeOutCommandBehaviour : CommandBehaviour
    {
        [SerializeField] float _fadeTime = 1f;
        [SerializeField] bool _reverseFade = false;
        [SerializeField] private List<CommandBehaviour> _commands;

        private FadeOutCommand _command;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _command = new FadeOutCommand(gameState.GameplayBehaviour.fadeBehaviour.Fader, _fadeTime, _commands.ConvertAll<ICommand>((CommandBehaviour c) => { return c; }), _reverseFade);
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
                // Executing again mid-fade stops the running fade first and then restarts it from
                // the beginning.
                if (_command.IsExecuting)
                {
                    _command.Stop();
                }
                _command.Execute();
            }
        }
    }
}
