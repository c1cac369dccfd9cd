/*
 * Executes one randomly chosen command from the list each time; an empty list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class RandomCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private List<CommandBehaviour> commands = null; 
        
        private void Awake()
        {
            for (int i = 0; i < commands.Count; i++)
            {
            }
        }

        protected override void DoExecute()
        {
            if (commands.Count == 0)
            {
                return;
            }

            // Unity's integer Random.Range excludes the upper bound, so with three commands rand
            // is 0, 1 or 2.
            int rand = Random.Range(0, commands.Count);
            commands[rand].Execute();
        }
    }
}
