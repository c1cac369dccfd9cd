using System.Collections.Generic;

/// <summary>
/// Command behaviour executing a list of commands one after another.
/// </summary>
public class CommandSequential : CommandBehaviour
{
    // Public Members
    #region Public Data Members
  
	public List<CommandBehaviour> commands;

    #endregion

    #region Utilities

    protected override void DoExecute()
    {
        // Commands run in list order with no waiting between them; each child's own Delay still
        // applies separately.
        foreach (CommandBehaviour command in commands)
            command.Execute();
    }

    #endregion
}
