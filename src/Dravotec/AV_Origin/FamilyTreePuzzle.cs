/*
 * Runs a disk-selection puzzle. While the puzzle is active, each update reads limited puzzle input
 * to move one selection index up and down an array of disks and to rotate the selected disk. It
 * raises events that the behaviour layer turns into sound. Input is ignored while any disk is
 * rotating. Completion comes from outside the input path: EnterPuzzle subscribes to the light's
 * correct event, whose handler marks the puzzle complete, and ExitPuzzle unsubscribes. EnterPuzzle
 * must run before updates so that the index is 0 rather than -1.
 */
using System;

namespace Dravotec.AV_Origin {
	public class FamilyTreePuzzle : Puzzle {
		public event EventHandler<object,EventArgs> OnSelectionChanged;
		public event EventHandler<object,EventArgs> OnActivateCurrentSelection;
		public event EventHandler<object,EventArgs> OnPuzzleComplete;
	
		private readonly FamilyTreePuzzleDisk[] _disks;
		private readonly FamilyTreePuzzleLightBehaviour _light;
		/// <summary>
		/// -1 means nothing is selected, and SelectDisk(-1) in ExitPuzzle restores this.
		/// </summary>
		private int _selectedIndex = -1;
	
		public FamilyTreePuzzle(string puzzleID, FamilyTreePuzzleDisk[] disks, FamilyTreePuzzleLightBehaviour light) : base(puzzleID) {
			if (disks == null) {
				throw new ArgumentNullException("disks");
			}
			
			if (light == null) {
				throw new ArgumentNullException("light");
			}
			
			_disks = disks;
			_light = light;
		}
	
		public bool HasSelectedDisk {
			get { return _selectedIndex >= 0 && _selectedIndex < _disks.Length; }
		}
	
		/// <summary>
		/// Indexes the array directly, so with no selection (-1) it throws; callers check
		/// HasSelectedDisk first.
		/// </summary>
		public FamilyTreePuzzleDisk SelectedDisk {
			get { return _disks[_selectedIndex]; }
		}

		public bool DisksRotating {
			get {
				for (var i = 0; i < _disks.Length; i++) {
					if (_disks[i].IsRotating) {
						return true;
					}
				}
					
				return false;
			}
		}
	
		public override void EnterPuzzle() {
			base.EnterPuzzle();
			SelectDisk(0);
			_light.OnLightCorrectEvent += HandleLightCorrectEvent;
		}
	
		public override void ExitPuzzle() {
			// Exit is refused while a disk is still turning, so the selection highlight and the
			// light subscription stay in place.
			if (DisksRotating) {
				return;
			}

			base.ExitPuzzle();
			SelectDisk(-1);
			_light.OnLightCorrectEvent -= HandleLightCorrectEvent;
		}
	
		public override void OnUpdate() {
			base.OnUpdate();
			
			if (!DisksRotating) {
				UpdateInput();
			}
		}
	
		private void UpdateInput() {
			if (PuzzleInput.IsLimitedPuzzleDown()) {
				// Down moves to the next disk and up to the previous one; at either end the press
				// is ignored and no event is raised.
				if (_selectedIndex < _disks.Length - 1) {
					SelectDisk(_selectedIndex + 1);
	                EventHelper.RaiseEvent(this, OnSelectionChanged, EventArgs.Empty);
				}
			} else if (PuzzleInput.IsLimitedPuzzleUp()) {
				if (_selectedIndex >= 1) {
					SelectDisk(_selectedIndex - 1);
	                EventHelper.RaiseEvent(this, OnSelectionChanged, EventArgs.Empty);
				}
			}
	
			if (PuzzleInput.IsLimitedPuzzleInteract() && HasSelectedDisk) {
				SelectedDisk.Rotate();
				EventHelper.RaiseEvent(this, OnActivateCurrentSelection, EventArgs.Empty);
			}
		}
	
		private void SelectDisk(int index) {
			// Deselect before changing the index so that only one disk is ever highlighted; an
			// out-of-range index such as -1 simply leaves none highlighted.
			if (HasSelectedDisk) {
				SelectedDisk.SetSelected(false);
			}
		
			_selectedIndex = index;
		
			if (HasSelectedDisk) {
				SelectedDisk.SetSelected(true);
			}
		}
	
		private void HandleLightCorrectEvent(FamilyTreePuzzleLightBehaviour light) {
			SetCompleted();
			EventHelper.RaiseEvent(this, OnPuzzleComplete, EventArgs.Empty);
		}
	}
}
