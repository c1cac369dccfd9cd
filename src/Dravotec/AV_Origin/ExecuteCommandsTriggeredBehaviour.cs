using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class ExecuteCommandsTriggeredBehaviour : TriggeredBehaviour
	{
		[SerializeField]
		private List<CommandBehaviour>	_triggerEnterCommandsToExecute;
		[SerializeField]
		private List<CommandBehaviour>	_triggerExitCommandsToExecute;

		/// <summary>
		/// Only commands whose CanExecute is true run, in list order. Null list entries throw.
		/// </summary>
		protected override void OnGameTriggerEnter()
		{
			//for all commands in the list
			for (int i=0; i < _triggerEnterCommandsToExecute.Count; i++)
			{
				//if the command can be executed
				if (_triggerEnterCommandsToExecute[i].CanExecute)
				{
					//execute the command
					_triggerEnterCommandsToExecute[i].Execute();
				}
			}
		}

		/// <summary>
		/// Exit commands are a separate list from enter commands and are filtered by CanExecute in
		/// the same way.
		/// </summary>
		protected override void OnGameTriggerExit()
		{
			//for all commands in the list exit command list
			for (int i=0; i < _triggerExitCommandsToExecute.Count; i++)
			{
				//if the command can be executed
				if (_triggerExitCommandsToExecute[i].CanExecute)
				{
					//execute the command
					_triggerExitCommandsToExecute[i].Execute();
				}
			}
		}
	}
}
