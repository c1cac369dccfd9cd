/*
 * Runs a referenced command only when every condition in a list passes at the time of its own
 * execution.
 */
using System;

/// <summary>
/// Command behaviour allowing for command execution based on several conditions.
/// </summary>
public class CommandConditional : CommandBehaviour
{
    // Public Members
    #region Public Data Members

    public Condition[] conditions;
    public CommandBehaviour command;

    #endregion

    #region Unity Engine Callback

    protected override void Start()
    {
        if (conditions == null)
            throw new ArgumentNullException("conditions");

        if (command == null)
            throw new ArgumentNullException("command");

        // The base Start runs after validation, so executeAtStart cannot execute with missing
        // references.
        base.Start();
    }

    #endregion

    #region Utilities

    protected override void DoExecute ()
    {
        bool doExecute = true;
        // The loop does not stop at the first failure, so every condition's Passes is evaluated;
        // an empty array lets the command run.
        foreach (Condition condition in conditions)
        {
            if (!condition.Passes)
                doExecute = false;
        }

        if (doExecute)
            command.Execute();
    }

    #endregion
}
