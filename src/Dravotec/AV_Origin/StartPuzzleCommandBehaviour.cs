/*
 * Builds a StartPuzzleCommand in Start from the referenced puzzle and the exit command behaviours
 * cast to ICommand. It starts that command on execution and drives its Update every frame while it
 * is executing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class StartPuzzleCommandBehaviour : CommandBehaviour {

        [SerializeField]
        private PuzzleBehaviour _puzzleToStart = null;
        [SerializeField]
        private List<CommandBehaviour> _exitPuzzleCommands = null;

        private StartPuzzleCommand _startPuzzleCommand = null;

        void Awake() {

        }

        protected override void Start() {
            base.Start();
            _startPuzzleCommand = new StartPuzzleCommand(_puzzleToStart.Puzzle, _exitPuzzleCommands.ConvertAll<ICommand>(c => (ICommand)c));
        }

        protected override void DoExecute() {
            // A second execution while the puzzle command is still running is ignored.
            if(_startPuzzleCommand != null && !_startPuzzleCommand.IsExecuting) {
                _startPuzzleCommand.Execute();
            }
        }

        void Update() {
            if(_startPuzzleCommand != null && _startPuzzleCommand.IsExecuting) {
                _startPuzzleCommand.Update();
            }
        }
    }
}
