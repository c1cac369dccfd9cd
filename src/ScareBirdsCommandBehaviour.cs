/*
 * Executes a ScareBirdsCommand built in Start from the landing spot controller object, before
 * base.Start runs. Executing before Start does nothing.
 */
using UnityEngine;

public class ScareBirdsCommandBehaviour : CommandBehaviour
{
    [SerializeField] GameObject landingSpotController;

    private ScareBirdsCommand command;

    protected override void Start()
    {
        command = new ScareBirdsCommand(landingSpotController);
        base.Start();
    }

    protected override void DoExecute()
    {
        if (command != null)
        {
            command.Execute();
        }
    }
}
