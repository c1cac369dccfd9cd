/*
 * Runs a referenced command only if all listed conditions pass when this command executes.
 */
using System;

public class ConditionalCommandBehaviour : CommandBehaviour
{
    public Condition[] conditions;
    public CommandBehaviour command;

    protected override void Start()
    {
        if (conditions == null)
            throw new ArgumentNullException("conditions");

        if (command == null)
            throw new ArgumentNullException("command");

        base.Start();
    }

    protected override void DoExecute()
    {
        // Returns at the first failing condition, so later conditions are not evaluated; an empty
        // array lets the command run.
        foreach (Condition condition in conditions)
        {
            if (!condition.Passes)
                return;
        }

        command.Execute();
    }
}
