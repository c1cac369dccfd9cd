using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Takes the actor out of its conversation, back to where it stood before a cutscene
    /// conversation when teleportBack is set.
    /// </summary>
    public class ReturnDialogueActorCommand : ICommand
    {
        public ReturnDialogueActorCommand(IDialogueActor actor, bool teleportBack)
        {
            if (actor == null)
            {
                throw new ArgumentNullException("actor");
            }

            _actor = actor;
            _teleportBack = teleportBack;
        }

        public void Execute()
        {
            _actor.ExitConversation(_teleportBack);
        }

        private readonly IDialogueActor _actor;
        private readonly bool _teleportBack;
    }
}
