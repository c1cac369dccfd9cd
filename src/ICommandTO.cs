/*
 * Base type that exposes an integer identifier and can resolve lists of command IDs into Command
 * objects from a shared lookup.
 */
using System.Collections.Generic;

using UnityEngine;

public abstract class ICommandTO
{
    public abstract int GetID();

    /// <summary>
    /// Does nothing by default; subclasses can override it to pick their commands out of the map.
    /// </summary>
    public virtual void SetRequiredCommands(Dictionary<int, Command> commands)
    {
    }

    /// <summary>
    /// Results keep the order of the ID list, and repeated IDs give repeated entries; an ID missing
    /// from the dictionary throws KeyNotFoundException.
    /// </summary>
    protected List<Command> GetCommandsByID(List<int> commandIDs, Dictionary<int, Command> commands)
    {
        var requiredCommands = new List<Command>();

        foreach (int commandID in commandIDs)
        {
            requiredCommands.Add(commands[commandID]);
        }

        return requiredCommands;
    }
}
