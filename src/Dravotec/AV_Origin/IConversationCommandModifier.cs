using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Conversation modifier interface used to modify conversation commands using a <see cref="ScriptableObject"/>.
    /// </summary>
    public interface IConversationCommandModifier
    {
        /// <summary>
        /// Modifies commands that are used by the conversation.
        /// </summary>
        /// <param name="gameState">The game state.</param>
        /// <param name="startCommands">The start commands.</param>
        /// <param name="endCommands">The end commands.</param>
        void ModifyConversationCommands(GameState gameState, List<ILatentCommand> startCommands, List<ILatentCommand> endCommands);
    }
}
