using UnityEngine;
using System;
using System.Collections.Generic;

public static class UpdateAction
{
    static List<Func<bool>> actions = new List<Func<bool>>();
    static int lastUpdatedFrame = 0;

    /// <summary>
    /// Logs a warning when Update did not run on the previous frame, since the added action would
    /// then never be called.
    /// </summary>
    public static void AddAction(Func<bool> action)
    {
        // This catches if you add an action at an time that will never get called.
        if (Time.frameCount-1 > lastUpdatedFrame) {
            Logger.Log("The UpdateAction is not being updated, the added action won't be called");
        }
        actions.Add(action);
    }

    /// <summary>
    /// Removes every entry equal to the delegate, so a delegate added twice goes away in one call.
    /// </summary>
    public static void RemoveAction(Func<bool> action)
    {
        for (int i = actions.Count-1; i >= 0; --i) {
            if (action == actions[i]) {
                actions.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Runs each action once per call; an action returning false is removed. Something must call
    /// this every frame.
    /// </summary>
    public static void Update()
    {
        lastUpdatedFrame = Time.frameCount;

        // Step back after a removal so the next action is not skipped.
        for (int i = 0; i < actions.Count; ++i) {
            if (!actions[i]()) {
                actions.RemoveAt(i);
                --i;
            }
        }
    }
}
