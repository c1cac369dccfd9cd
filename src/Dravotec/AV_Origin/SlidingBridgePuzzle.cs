/*
 * Runs a bridge puzzle. Left and right input move a selection index along an array of bridge
 * sections, and interact shifts the selected section one position, with its linked sections
 * following. Selection cannot move onto a broken neighbour. Two events report selection changes
 * and successful activations so the behaviour layer can play sound; this class never marks itself
 * completed.
 */
using System;

namespace Dravotec.AV_Origin {
	public class SlidingBridgePuzzle : Puzzle {	
		public event EventHandler<object,EventArgs> OnBridgeSelected;
		public event EventHandler<object,EventArgs> OnBridgeActivated;
	
		private readonly SlidingBridgePuzzleBridgeSection[] _bridgeSections;
		private int _selectedIndex = -1;
	
		public SlidingBridgePuzzle(string puzzleID, SlidingBridgePuzzleBridgeSection[] bridgeSections) : base(puzzleID) {
			if (bridgeSections == null) {
				throw new ArgumentNullException("bridgeSections");
			}
			_bridgeSections = bridgeSections;
		}
		
		public bool HasSelectedSection {
			get { return _selectedIndex >= 0 && _selectedIndex < _bridgeSections.Length; }
		}
	
		public SlidingBridgePuzzleBridgeSection SelectedSection {
			get { return _bridgeSections[_selectedIndex]; }
		}

		public override void EnterPuzzle() {
			base.EnterPuzzle();
			SelectOption(0);
		}
		
		public override void ExitPuzzle() {
			base.ExitPuzzle();
			SelectOption(-1);
		}
		
		public override void OnUpdate() {
			base.OnUpdate();
			UpdateInput();
		}
	
		private void UpdateInput() {
			if (PuzzleInput.IsLimitedPuzzleRight()) {
				// Moving is blocked rather than skipped: with section 2 broken, pressing right at
				// section 1 leaves the selection where it is. The bounds test comes first so the
				// array index stays valid.
				if (_selectedIndex < _bridgeSections.Length - 1 && !_bridgeSections[_selectedIndex + 1].IsBroken) {
					SelectOption(_selectedIndex + 1);
	                EventHelper.RaiseEvent(this, OnBridgeSelected, EventArgs.Empty);
				}
			} else if (PuzzleInput.IsLimitedPuzzleLeft()) {
				if (_selectedIndex >= 1 && !_bridgeSections[_selectedIndex - 1].IsBroken) {
					SelectOption(_selectedIndex - 1);
	                EventHelper.RaiseEvent(this, OnBridgeSelected, EventArgs.Empty);
				}
			}
	
			// Only the selected section's own motion blocks activation. The event is raised only
			// when the section is not broken, because ActivateBridge does nothing on broken
			// sections.
			if (PuzzleInput.IsLimitedPuzzleInteract() && HasSelectedSection && !SelectedSection.IsMoving) {
				SelectedSection.ActivateBridge(true);
				
				if (!SelectedSection.IsBroken) {
					EventHelper.RaiseEvent(this, OnBridgeActivated, EventArgs.Empty);
				}
			}
		}
		
		private void SelectOption(int index) {
			if (HasSelectedSection) {
				SelectedSection.SetSelected(false);
			}
		
			_selectedIndex = index;
		
			if (HasSelectedSection) {
				SelectedSection.SetSelected(true);
			}
		}
	}
}
