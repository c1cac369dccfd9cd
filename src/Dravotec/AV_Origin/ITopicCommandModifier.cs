using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Topic modifier interface used to modify topic commands using a <see cref="ScriptableObject"/>.
    /// </summary>
    public interface ITopicCommandModifier
    {
        /// <summary>
        /// Modifies commands for topic.
        /// </summary>
        /// <param name="gameState">The game state.</param>
        /// <param name="actor">The actor.</param>
        /// <param name="startCommands">The start commands.</param>
        /// <param name="endCommands">The end commands.</param>
        void ModifyTopicCommands(GameState gameState, IDialogueActor actor, List<ITopicCommand> startCommands, List<ICommand> endCommands);
    }
}
