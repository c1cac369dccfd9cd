/*
 * Cycles through a list of commands, running one per execution in round-robin order. Entries
 * marked playOnlyOnce are skipped after their first run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class DifferentCommandsCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private List<DifferentCommandContainer> commands = null; 

        /// <summary>
        /// Index of the entry to try next; it persists between executions.
        /// </summary>
        private int _index = 0;

        private void Awake()
        {
            for (int i = 0; i < commands.Count; i++)
            {
            }
        }

        protected override void DoExecute()
        {
            // Tries at most Count entries starting at _index and advances the index after each
            // try. Once every entry is a spent play-once entry, the loop ends with nothing
            // executed. An empty list skips the loop, so the modulo never divides by zero. Example
            // with three entries, entry 1 spent and _index at 1: entry 1 is skipped, _index
            // becomes 2, entry 2 runs, and _index becomes 0.
            for (int i = 0; i < commands.Count; i++)
            {
                bool success = ExecuteCommand(_index);
                // Go to next index
                _index = (_index + 1) % commands.Count;
                if (success)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Executes the command at the given index.
        /// </summary>
        /// <returns>False if the command was not executed.</returns>
        private bool ExecuteCommand(int index)
        {
            if (commands[index].HasExecuted && commands[index].playOnlyOnce)
            {
                return false;
            }

            commands[index].command.Execute();
            commands[index].HasExecuted = true;
            return true;
        }

        [System.Serializable]
        public class DifferentCommandContainer
        {
            public bool playOnlyOnce = false;
            public CommandBehaviour command = null;
            public bool HasExecuted { get; set;  }
        }
    }
}
