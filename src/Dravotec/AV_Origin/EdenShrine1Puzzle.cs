/*
 * A ring-alignment puzzle. Up and down input moves a selection cursor through the ring array with
 * wraparound, and interact turns the selected ring one step. Entering selects ring 0 and exiting
 * clears the selection to -1. Every update reads input first and then checks completion. The
 * puzzle counts as solved only when no ring is still animating and every ring sits at its correct
 * step. Completing activates the centre shrine and raises OnPuzzleCompleted.
 */
using System;

namespace Dravotec.AV_Origin
{
    public class EdenShrine1Puzzle : Puzzle
    {
        public event EventHandler<object, EventArgs> OnPuzzleCompleted;
        public event EventHandler<object, EventArgs> OnSelectRing;
        public event EventHandler<object, EventArgs> OnRotateRing;

        /// <summary>
        /// -1 means no ring is selected.
        /// </summary>
        private int _selectedIndex = -1;
        private readonly EdenShrine1PuzzleRing[] _rings;
        private readonly EdenShrineCenterBehaviour _centerShrine;

        public bool HasSelectedRing { get { return _selectedIndex >= 0 && _selectedIndex < _rings.Length; } }
        /// <summary>
        /// Indexes without a check, so callers test HasSelectedRing first.
        /// </summary>
        public EdenShrine1PuzzleRing SelectedRing { get { return _rings[_selectedIndex]; } }

        public EdenShrine1Puzzle(string puzzleID, EdenShrine1PuzzleRing[] rings, EdenShrineCenterBehaviour centerShrine) : base(puzzleID)
        {
            if (rings == null)
            {
                // Both dependencies are required up front, because later code dereferences them
                // without checks.
                throw new ArgumentNullException("rings");
            }
            if (centerShrine == null)
            {
                throw new ArgumentNullException("centerShrine");
            }
            _rings = rings;
            _centerShrine = centerShrine;
        }

        public override void EnterPuzzle()
        {
            base.EnterPuzzle();
            SelectRing(0);
        }

        public override void ExitPuzzle()
        {
            base.ExitPuzzle();
            SelectRing(-1);
        }

        public override void SetCompleted()
        {
            base.SetCompleted();
            _centerShrine.ActivateShrine();
            EventHelper.RaiseEvent(this, OnPuzzleCompleted, EventArgs.Empty);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            UpdateInput();

            if (CheckIsCompleted())
            {
                SetCompleted();
            }
        }

        private void UpdateInput()
        {
            if (PuzzleInput.IsLimitedPuzzleDown())
            {
                // Down moves forward and wraps. With 4 rings, index 3 goes to 0. From -1 (nothing
                // selected) it goes to 0.
                if (_selectedIndex < _rings.Length-1)
                {
                    SelectRing(_selectedIndex+1);
                }
                else
                {
                    SelectRing(0);
                }
                EventHelper.RaiseEvent(this, OnSelectRing, EventArgs.Empty);
            }
            else if (PuzzleInput.IsLimitedPuzzleUp())
            {
                // Up moves back and wraps. From 0, or from -1, it goes to the last ring, for
                // example 3 with 4 rings.
                if (_selectedIndex >= 1)
                {
                    SelectRing(_selectedIndex-1);
                }
                else
                {
                    SelectRing(_rings.Length-1);
                }
                EventHelper.RaiseEvent(this, OnSelectRing, EventArgs.Empty);
            }
            // Rotation is refused while the ring is still animating, so a turn always finishes
            // before the next one starts.
            if (PuzzleInput.IsLimitedPuzzleInteract() && HasSelectedRing && !SelectedRing.IsRotating)
            {
                SelectedRing.Rotate();
                EventHelper.RaiseEvent(this, OnRotateRing, EventArgs.Empty);
            }
        }

        private bool CheckIsCompleted()
        {
            for (int i = 0; i < _rings.Length; i++)
            {
                // IsCorrect changes as soon as Rotate is called, so a ring that is still moving
                // must not count yet.
                if (_rings[i].IsRotating || !_rings[i].IsCorrect)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The old ring is deselected before the index changes. Passing -1 therefore only clears
        /// the highlight.
        /// </summary>
        private void SelectRing(int index)
        {
            if (HasSelectedRing)
            {
                SelectedRing.SetSelected(false);
            }

            _selectedIndex = index;

            if (HasSelectedRing)
            {
                SelectedRing.SetSelected(true);
            }
        }
    }
}
