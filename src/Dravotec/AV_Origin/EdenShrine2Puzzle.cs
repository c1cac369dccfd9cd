/*
 * A part-ordering puzzle. After a 1.25 second delay, the parts appear one every 0.25 seconds. Once
 * all are placed, part 3 is selected and input begins. Left and right move the selection with
 * wraparound. While the selected part is locked, the same input swaps it with its neighbour, so
 * the part travels with the cursor. Interact toggles the lock. Each part is told its array index
 * from the constructor onwards, and the puzzle completes when every part sits at its correct
 * index. Swaps keep the array and the parts' own indices in step.
 */
using System;

namespace Dravotec.AV_Origin
{
    public class EdenShrine2Puzzle : Puzzle
    {
        public event EventHandler<object, EventArgs> OnPartSelected;
        public event EventHandler<object, EventArgs> OnPartSwapped;
        private readonly EdenShrine2PuzzlePart[] _parts;

        private const float PLACE_PART_TIME = 0.25f;
        private float _timeSinceLastPartPlaced;
        private int _placementIndex;
        private bool _isPlacingParts = true;
        private float _placePartsDelay = 1.25f;

        /// <summary>
        /// With fewer than four parts this index is out of range, so nothing gets selected and
        /// input stays ignored.
        /// </summary>
        private const int DEFAULT_SELECTED_PART = 3;
        private int _selectedIndex = -1;
        public bool HasSelectedPart { get { return _selectedIndex >= 0 && _selectedIndex < _parts.Length; } }
        public EdenShrine2PuzzlePart SelectedPart { get { return _parts[_selectedIndex]; } }

        public EdenShrine2Puzzle(string puzzleID, EdenShrine2PuzzlePart[] parts) : base(puzzleID)
        {
            if (parts == null)
            {
                throw new ArgumentNullException("parts");
            }
            _parts = parts;

            for (int i = 0; i < _parts.Length; i++)
            {
                // Sets each part's starting rotation and index from its order in the array.
                _parts[i].SetIndex(i);
            }
        }

        public override void EnterPuzzle()
        {
            base.EnterPuzzle();
            // While parts are still being placed, selection is left to UpdatePlaceParts.
            if (!_isPlacingParts)
            {
                SelectPart(DEFAULT_SELECTED_PART);
            }
        }

        public override void ExitPuzzle()
        {
            base.ExitPuzzle();
            if (HasSelectedPart)
            {
                // Unlocks before deselecting, so the part falls back to its default material.
                SelectedPart.SetLocked(false);
            }
            SelectPart(-1);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if (_isPlacingParts)
            {
                UpdatePlaceParts();
            }
            else
            {
                UpdateInput();
                if (CheckCorrect())
                {
                    SetCompleted();
                }
            }
        }

        private void UpdatePlaceParts()
        {
            if (_placePartsDelay > 0f)
            {
                _placePartsDelay -= UnityEngine.Time.deltaTime;
            }
            else
            {
                _timeSinceLastPartPlaced += UnityEngine.Time.deltaTime;

                // Subtracting the interval keeps any leftover time. At 0.3 seconds accumulated,
                // one part is placed and 0.05 seconds carries over. At most one part is placed per
                // frame.
                if (_timeSinceLastPartPlaced > PLACE_PART_TIME)
                {
                    _timeSinceLastPartPlaced -= PLACE_PART_TIME;
                    _parts[_placementIndex].SetPartPlaced(true);
                    _parts[_placementIndex].PlayAudio();
                    _placementIndex++;
                }
            }

            // An empty array ends placement on the first frame, while the delay is still running
            // and before any index is read.
            if (_placementIndex >= _parts.Length)
            {
                _isPlacingParts = false;
                SelectPart(DEFAULT_SELECTED_PART);
            }
        }

        private void UpdateInput()
        {
            if (!HasSelectedPart)
            {
                return;
            }

            if (PuzzleInput.IsLimitedPuzzleRight())
            {
                // Right wraps from the last index to 0. Left wraps from 0 to the last index.
                var newIndex = (_selectedIndex < _parts.Length - 1) ? (_selectedIndex + 1) : 0;
                // A locked part moves with the cursor instead of the cursor leaving it.
                if (SelectedPart.IsLocked)
                {
                    SwapParts(_selectedIndex, newIndex);
                }
                else
                {
                    SelectPart(newIndex);
                }
            }
            else if (PuzzleInput.IsLimitedPuzzleLeft())
            {
                var newIndex = (_selectedIndex >= 1) ? (_selectedIndex - 1) : _parts.Length - 1;
                if (SelectedPart.IsLocked)
                {
                    SwapParts(_selectedIndex, newIndex);
                }
                else
                {
                    SelectPart(newIndex);
                }
            }
            // Checked after movement, so a move and a lock toggle in the same frame both apply.
            if (PuzzleInput.IsLimitedPuzzleInteract())
            {
                SelectedPart.SetLocked(!SelectedPart.IsLocked);
            }
        }

        private bool CheckCorrect()
        {
            for (int i = 0; i < _parts.Length; i++)
            {
                if (!_parts[i].IsCorrect)
                {
                    return false;
                }
            }
            return true;
        }

        private void SelectPart(int index)
        {
            if (HasSelectedPart)
            {
                SelectedPart.SetSelected(false);
            }

            _selectedIndex = index;

            if (HasSelectedPart)
            {
                SelectedPart.SetSelected(true);
            }
            // Raised on every call, including the clear to -1 when exiting.
            EventHelper.RaiseEvent(this, OnPartSelected, EventArgs.Empty);
        }

        private void SwapParts(int selectedIndex, int newIndex)
        {
            var selectedPart = _parts[selectedIndex];
            var newPart = _parts[newIndex];

            _parts[selectedIndex] = newPart;
            _parts[newIndex] = selectedPart;

            // The selection follows the moved part without calling SelectPart. Its materials stay
            // as they are and no select event is raised.
            _selectedIndex = newIndex;
            // Each part re-rotates to its new slot and records the index that IsCorrect compares.
            selectedPart.SetIndex(newIndex);
            newPart.SetIndex(selectedIndex);

            EventHelper.RaiseEvent(this, OnPartSwapped, EventArgs.Empty);
        }
    }
}
