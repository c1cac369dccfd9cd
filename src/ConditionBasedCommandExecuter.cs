using System;

using UnityEngine;

/// <summary>
/// Behaviour responsible for running a command if/when a condition passes.
/// </summary>
public class ConditionBasedCommandExecuter : MonoBehaviour
{
    // Public Members
    #region Public Data Members

    /// <summary>
    /// Command to execute with this behaviour.
    /// </summary>
    public CommandBehaviour command;

    /// <summary>
    /// Condition to consider before running the command.
    /// </summary>
    public Condition condition;

    #endregion

    // Unity Engine Callbacks
    #region Unity Engine Callback

    private void Start()
    {
        // References are checked once at Start; Update relies on them being present.
        if (command == null)
            throw new ArgumentNullException("command");

        if (condition == null)
            throw new ArgumentNullException("condition");
    }

    private void Update()
    {
        // Polled every frame, so a command without executeOnlyOnce runs again on every frame the
        // condition passes.
        if (!command.executeOnlyOnce || (command.executeOnlyOnce && !command.HasExecuted))
        {
            if (condition.Passes)
                command.Execute();
        }
    }

    #endregion
}
