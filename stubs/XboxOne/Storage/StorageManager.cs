// Stand-in for the Xbox One Storage plugin's StorageManager: holds the completions of the storage calls until the host runs them, as the plugin answers on a later frame.
using System;
using System.Collections.Generic;

namespace Storage
{
    public static class StorageManager
    {
        static readonly List<Action> pending = new List<Action>();

        public static void Create()
        {
        }

        internal static void Complete(Action completion)
        {
            pending.Add(completion);
        }

        /// <summary>Runs the completions queued before this call; the host calls it once a frame.</summary>
        internal static void RunCallbacks()
        {
            Action[] due = pending.ToArray();
            pending.Clear();
            foreach (Action completion in due) completion();
        }

        internal static void Reset()
        {
            pending.Clear();
        }
    }
}
