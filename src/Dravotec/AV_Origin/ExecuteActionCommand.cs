/*
 * Runs a delegate given at construction each time Execute is called; construction rejects a null
 * delegate.
 */
using System;

namespace Dravotec.AV_Origin {
	public class ExecuteActionCommand : ICommand {
		private Action _action;

		public ExecuteActionCommand(Action action) {
			if(action == null) {
				throw new ArgumentNullException("action");
			}

			_action = action;
		}

		public void Execute() {
			if(_action != null) {
				_action();
			}
		}
	}
}
