/*
 * Runs one of two command lists depending on whether every condition in _conditions passes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ConditionedCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private List<Condition> _conditions = null;
        [SerializeField] private List<CommandBehaviour> _passesCommands = null;
        [SerializeField] private List<CommandBehaviour> _failsCommands = null;

        protected override void DoExecute()
        {
            // Commands run in list order. Neither list may be null, since Count is read on
            // whichever list is chosen.
            var commands = Passes ? _passesCommands : _failsCommands;
            for (int i = 0; i < commands.Count; i++)
            {
                commands[i].Execute();
            }
        }

        /// <summary>
        /// Stops at the first failing condition. An empty condition list counts as passing, so the
        /// pass commands run.
        /// </summary>
        private bool Passes
        {
            get
            {
                for (int i = 0; i < _conditions.Count; i++)
                {
                    if (!_conditions[i].Passes)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
