using System;
using System.Collections.Generic;
using System.Linq;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Controls how the world behaves when a puzzle is active.
    /// </summary>
    public class PuzzleSystem
    {
        /// <summary>
        /// Raised when a new puzzle has been activated.
        /// </summary>
        public event EventHandler<EventArgs> OnActivePuzzleChangedEvent;

        /// <summary>
        /// Raised when a puzzle has been completed.
        /// </summary>
        public event ContextEventHandler<IPuzzle> OnPuzzleCompletedEvent;

        /// <summary>
        /// The currently active puzzle.
        /// </summary>
        public IPuzzle ActivePuzzle
        {
            get
            {
                return _activePuzzle;
            }
            private set
            {
                // Compared by reference, so re-assigning the same puzzle raises no change event
                // and never double-subscribes to its completion.
                if (_activePuzzle != value)
                {
                    if (_activePuzzle != null)
                    {
                        // Unhook the old puzzle first so a late completion from a puzzle that is
                        // no longer active is not reported.
                        _activePuzzle.OnCompletedPuzzle -= HandleActivePuzzleCompletedEvent;
                    }

                    _activePuzzle = value;
                    // Listeners see the new value already stored, but its completion handler is
                    // hooked only after they run.
                    EventHelper.RaiseEvent(this, OnActivePuzzleChangedEvent, EventArgs.Empty);

                    if (_activePuzzle != null)
                    {
                        _activePuzzle.OnCompletedPuzzle += HandleActivePuzzleCompletedEvent;
                    }
                }
            }
        }

        /// <summary>
        /// The number of puzzles in the system.
        /// </summary>
        public int PuzzleCount
        {
            get
            {
                return _allPuzzles.Count;
            }
        }

        private IPuzzle _activePuzzle;
        private List<IPuzzle> _allPuzzles = new List<IPuzzle>();

        /// <summary>
        /// Gets a puzzle at the specified index.
        /// </summary>
        /// <param name="index">Index of the puzzle.</param>
        /// <returns>The puzzle at the specified index.</returns>
        public IPuzzle GetPuzzle(int index)
        {
            return _allPuzzles[index];
        }

        /// <summary>
        /// Adds a puzzle. Only if not already added.
        /// </summary>
        /// <param name="puzzle">Puzzle to activate.</param>
        public void AddPuzzle(IPuzzle puzzle)
        {
            // Duplicate adds are ignored, so each puzzle's enter and exit handlers are attached at
            // most once.
            if (!_allPuzzles.Contains(puzzle))
            {
                _allPuzzles.Add(puzzle);
                puzzle.OnEnteredPuzzle += HandleEnteredPuzzleEvent;
                puzzle.OnExitedPuzzle += HandleExitedPuzzleEvent;
            }
        }

        /// <summary>
        /// Removes a puzzle from the system.
        /// </summary>
        /// <param name="puzzle">The puzzle to remove.</param>
        public void RemovePuzzle(IPuzzle puzzle)
        {
            if (_allPuzzles.Contains(puzzle))
            {
                _allPuzzles.Remove(puzzle);
                puzzle.OnEnteredPuzzle -= HandleEnteredPuzzleEvent;
                puzzle.OnExitedPuzzle -= HandleExitedPuzzleEvent;

                // A removed puzzle must not stay active, or its completion would still be reported
                // after removal.
                if (ActivePuzzle == puzzle)
                {
                    ActivePuzzle = null;
                }
            }
        }

        /// <summary>
        /// Clears all the puzzles and makes sure none are active.
        /// </summary>
        public void ClearAllPuzzles()
        {
            // Iterate backwards, since removing puzzles will modify the list of puzzles.
            for (int i = _allPuzzles.Count - 1; i >= 0; i--)
            {
                // Index from the end, because each RemovePuzzle call shrinks the list.
                RemovePuzzle(_allPuzzles[i]);
            }
        }

        private void HandleEnteredPuzzleEvent(object sender, EventArgs e)
        {
            // The cast gives null if the sender is not an IPuzzle, which clears the active puzzle.
            ActivePuzzle = sender as IPuzzle;
        }

        private void HandleExitedPuzzleEvent(object sender, EventArgs e)
        {
            // Only the active puzzle may clear it; an exit raised by some other puzzle is ignored.
            if (ActivePuzzle == sender)
            {
                ActivePuzzle = null;
            }
        }

        private void HandleActivePuzzleCompletedEvent(object sender, EventArgs e)
        {
            // The sender is the active puzzle, not the raw sender, which is the same object
            // because only the active puzzle is subscribed.
            EventHelper.RaiseEvent(ActivePuzzle, OnPuzzleCompletedEvent);
        }
    }
}
