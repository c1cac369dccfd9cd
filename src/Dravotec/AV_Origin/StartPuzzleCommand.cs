/*
 * Runs a puzzle as a latent command. Execute enters the puzzle and listens for its exit, and
 * Update drives the puzzle each tick while executing. The exit handler runs any optional exit
 * commands, unsubscribes and raises doneEvent.
 */
using System;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    /// <summary>
	/// Command that starts and handles update of puzzle
    /// </summary>
	public class StartPuzzleCommand : ILatentCommand
	{
		public event ContextEventHandler<ILatentCommand> doneEvent;
		
		public bool IsExecuting { get; private set; }

		private IPuzzle _puzzle;
		private List<ICommand> _exitPuzzleCommands;

		public StartPuzzleCommand(IPuzzle puzzle, List<ICommand> exitPuzzleCommands = null)
		{
			if (puzzle == null) {
				throw new ArgumentNullException("puzzle");
			}
			_puzzle = puzzle;
			_exitPuzzleCommands = exitPuzzleCommands;
		}
		
		public void Execute()
		{
			IsExecuting = true;
		
			_puzzle.EnterPuzzle();
			
			_puzzle.OnExitedPuzzle += HandleExitedPuzzleEvent;
		}

		public void Update()
		{
			if (IsExecuting) {
				_puzzle.OnUpdate();
			}
		}
		
		public void Stop()
		{		
			// Stop does not raise doneEvent itself; it asks the puzzle to exit, and completion
			// follows only if the puzzle then raises OnExitedPuzzle.
			if (IsExecuting) {
				_puzzle.ExitPuzzle();				
			}
		}

		private void HandleExitedPuzzleEvent(object sender, EventArgs e)
		{	
			if (_exitPuzzleCommands != null) {
				for (int i = 0; i < _exitPuzzleCommands.Count; i++) {
					_exitPuzzleCommands[i].Execute();
				}
			}
			
			_puzzle.OnExitedPuzzle -= HandleExitedPuzzleEvent;
			
			IsExecuting = false;
			EventHelper.RaiseEvent(this, doneEvent);
		}
	}
}
