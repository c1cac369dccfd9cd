/*
 * Runs a list of command behaviours in order when every condition in a second list passes.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultipleCommandBehaviour : CommandBehaviour
{
    // Public Members
    #region Public Data Members

    public List<CommandBehaviour> commands;
    /// <summary>
    /// Evaluated at each execution; an empty list never blocks the commands.
    /// </summary>
    public List<Condition> conditions;

    #endregion

    // Unity Engine Callbacks
    #region Unity Engine Callback

    private void Awake()
    {
    }

    #endregion

    // Utilities
    #region Utilities

    protected override void DoExecute()
    {
        bool doExecute = true;
        // Every condition is evaluated even after one fails.
        for (int i = 0; i < conditions.Count; i++)
        {
            if (!conditions[i].Passes)
                doExecute = false;
        }

        if (doExecute)
        {
            // Each command goes through its own Execute, so its Delay and executeOnlyOnce settings
            // still apply.
            commands.ForEach(c =>
            {
                c.Execute();
            });
        }
    }

    #endregion
}
