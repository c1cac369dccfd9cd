/*
 * Triggers a set of command behaviours, with an optional limit on how many times this can happen.
 */
using UnityEngine;

public class CommandExecuter : MonoBehaviour
{
    public CommandBehaviour[] Commands;

    // How many times can we execute? Use 0 for infinite.
    public int ExecutionAmount;
    private int ExecutionCount;

    public void Execute()
    {
        // With ExecutionAmount 2, the first two calls run and the third returns early; 0 never
        // limits.
        if (ExecutionAmount != 0 && ExecutionCount >= ExecutionAmount)
            return;

        ExecutionCount++;

        for (int i = 0; i < Commands.Length; i++)
        {
            // Starts each command's delay coroutine by name directly, which waits that command's
            // Delay and then schedules it, without going through Execute.
            Commands[i].StartCoroutine("ExecuteCoroutine");
        }
    }
}
