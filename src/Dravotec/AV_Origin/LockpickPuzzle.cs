/*
 * Runs a lockpick over a list of pins. Entering selects the first pin and moves the pick under it.
 * Each update reads left, right and interact once per press, to move the selection or lift the
 * selected pin, and completion is raised once every pin reports lifted. While _selectedIndex is
 * -1, which holds before entering and after ExitPuzzle, OnUpdate does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Lockpick: left and right move the pick along the pins, interact lifts the selected pin, and
    /// the lock opens once every pin is lifted all the way.
    /// </summary>
    public class LockpickPuzzle : Puzzle
    {
        private readonly List<LockpickPinSelectable> _pins;
        private readonly Transform _lockpickTransform;
        private readonly Vector3 _lockpickOffset;
        /// <summary>
        /// -1 means no pin is selected; SelectPin and ExitPuzzle check it so they never unhighlight
        /// a pin that does not exist.
        /// </summary>
        private int _selectedIndex = -1;

        public event EventHandler<EventArgs> OnSelectPin;
        public event EventHandler<EventArgs> OnActivatePin;
        public event EventHandler<EventArgs> OnPuzzleCompleted;

        /// <summary>
        /// The pick keeps the offset it has from the first pin, under whichever pin is selected.
        /// </summary>
        public LockpickPuzzle(string puzzleID, List<LockpickPinSelectable> pins, Transform lockpickTransform)
            : base(puzzleID)
        {
            if (lockpickTransform == null)
            {
                throw new ArgumentNullException("lockpickTransform");
            }

            _pins = pins;
            _lockpickTransform = lockpickTransform;
            // Needs at least one pin, or this line throws. Example: the pick at (0,1,0) and the
            // first pin at (0,0,0) give an offset of (0,1,0), so under a pin at (2,0,0) the pick
            // sits at (2,1,0).
            _lockpickOffset = lockpickTransform.position - pins[0].transform.position;
        }

        public override void EnterPuzzle()
        {
            base.EnterPuzzle();
            SelectPin(0);
        }

        public override void ExitPuzzle()
        {
            if (_selectedIndex >= 0)
            {
                _pins[_selectedIndex].UnsetSelected();
            }
            _selectedIndex = -1;

            base.ExitPuzzle();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if (_selectedIndex < 0)
            {
                return;
            }

            // Left is checked first, so if both are pressed in one frame only left moves. At
            // either end the press is ignored and no event is raised.
            if (PuzzleInput.IsLimitedPuzzleLeft() && _selectedIndex > 0)
            {
                SelectPin(_selectedIndex - 1);
                EventHelper.RaiseEvent(this, OnSelectPin, EventArgs.Empty);
            }
            else if (PuzzleInput.IsLimitedPuzzleRight() && _selectedIndex < _pins.Count - 1)
            {
                SelectPin(_selectedIndex + 1);
                EventHelper.RaiseEvent(this, OnSelectPin, EventArgs.Empty);
            }

            if (PuzzleInput.IsLimitedPuzzleInteract())
            {
                _pins[_selectedIndex].Lift();
                EventHelper.RaiseEvent(this, OnActivatePin, EventArgs.Empty);
            }

            // The event is raised before SetCompleted, so its listeners run while the puzzle is
            // not yet marked completed.
            if (_pins.TrueForAll(pin => pin.IsLifted))
            {
                EventHelper.RaiseEvent(this, OnPuzzleCompleted, EventArgs.Empty);
                SetCompleted();
            }
        }

        /// <summary>
        /// Unhighlights the previous pin first, so at most one pin is highlighted, then keeps the
        /// constructor's offset under the new pin.
        /// </summary>
        private void SelectPin(int index)
        {
            if (_selectedIndex >= 0)
            {
                _pins[_selectedIndex].UnsetSelected();
            }

            _selectedIndex = index;
            _pins[index].SetSelected();
            _lockpickTransform.position = _pins[index].transform.position + _lockpickOffset;
        }
    }
}
