using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represents a command that should only be executed from within a conversations
    /// </summary>
    public interface ITopicCommand : ILatentCommand
    {
		/// <summary>
		/// Should this command overwrite the default behaviour within a conversation for when the next topic starts after going through all the commands?
		/// Useful for commands not representing a spokne line
		/// </summary>
		bool OverridesDefaultTopicTime { get; }

		/// <summary>
		/// The time within the current topic.
		/// </summary>
		float CurrentTopicTime { get; }
	}
}
