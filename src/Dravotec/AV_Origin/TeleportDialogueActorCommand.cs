/*
 * Wraps one call as a command: Execute puts the actor into a cutscene conversation at the target.
 * Actor and target are checked for null when the command is built, not when it runs.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Puts the actor into a cutscene conversation at the target's position and rotation.
    /// </summary>
    public class TeleportDialogueActorCommand : ICommand
    {
        public TeleportDialogueActorCommand(IDialogueActor actor, Transform target)
        {
            if (actor == null)
            {
                throw new ArgumentNullException("actor");
            }

            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            _actor = actor;
            _target = target;
        }

        public void Execute()
        {
            _actor.EnterCutsceneConversation(_target);
        }

        private readonly IDialogueActor _actor;
        private readonly Transform _target;
    }
}
