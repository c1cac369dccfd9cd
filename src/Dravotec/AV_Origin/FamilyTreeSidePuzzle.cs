/*
 * A menu-style puzzle over a fixed list of options: up and down move a highlight, and interact
 * activates the highlighted option. After a one-second delay the puzzle exits and reports the
 * activated index through OnActivatedOptionEvent. _selectedIndex is -1 outside the puzzle and
 * _changedOption marks the delay phase; OnUpdate switches between reading input and counting that
 * delay.
 */
using System;

namespace Dravotec.AV_Origin
{
    public class FamilyTreeSidePuzzle : Puzzle
	{
		public event ContextEventHandler<int> OnActivatedOptionEvent;

		/// <summary>
		/// Raised only when the highlight actually moves.
		/// </summary>
		public event EventHandler<object, System.EventArgs> OnSelectOption;
		
		public bool HasSelectedOption {
			get { return _selectedIndex >= 0 && _selectedIndex < _options.Length; }
		}

		public FamilyTreeSidePuzzleOption SelectedOption {
			get { return _options[_selectedIndex]; }
		}
		private readonly FamilyTreeSidePuzzleOption[] _options;

		private const float _exitTime = 1f;

		private FamilyTreeSidePuzzleOption _activatedOption;
		/// <summary>
		/// -1 means no option is highlighted; HasSelectedOption guards every read through
		/// SelectedOption.
		/// </summary>
		private int _selectedIndex = -1;
		private bool _changedOption;
		private float _exitDelayTimer;

        public FamilyTreeSidePuzzle(string puzzleID, FamilyTreeSidePuzzleOption[] options) : base(puzzleID)
        {
			// An empty array is rejected with the same exception as a null one.
			if(options == null || options.Length == 0)
			{
				throw new ArgumentNullException("options");
			}
			_options = options;
		}
		
		public override void EnterPuzzle()
		{
			base.EnterPuzzle();
			SelectOption(0);
		}

		public override void ExitPuzzle()
		{
			// Exit requests are ignored during the delay after activation, so the activated choice
			// cannot be cancelled.
			if(!_changedOption)
			{
				base.ExitPuzzle();
				SelectOption(-1);
			}
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			if(!_changedOption)
			{
				UpdateInput();
			}
			else
			{
				UpdateExitDelay();
			}
		}
		
		private void UpdateInput()
		{
			if(PuzzleInput.IsLimitedPuzzleDown())
			{
				// Movement stops at both ends instead of wrapping around.
				if(_selectedIndex < _options.Length - 1)
				{
					SelectOption(_selectedIndex + 1);
					EventHelper.RaiseEvent(this, OnSelectOption, System.EventArgs.Empty);
				}
			}
			else if(PuzzleInput.IsLimitedPuzzleUp())
			{
				if(_selectedIndex >= 1)
				{
					SelectOption(_selectedIndex - 1);
					EventHelper.RaiseEvent(this, OnSelectOption, System.EventArgs.Empty);
				}
			}
			
			if(PuzzleInput.IsLimitedPuzzleInteract())
			{
				if(HasSelectedOption)
				{
					// Only one option stays activated, because the previous one is switched off
					// first.
					if(_activatedOption != null)
					{
						_activatedOption.SetActive(false);
					}
					
					SelectedOption.SetActive(true);
					
					_activatedOption = SelectedOption;
					_changedOption = true;
					_exitDelayTimer = 0f;
				}
			}
		}
		
		private void UpdateExitDelay()
		{
			_exitDelayTimer += UnityEngine.Time.deltaTime;
			if(_exitDelayTimer > _exitTime)
			{
				// The index is captured because ExitPuzzle resets it to -1. The flag is cleared
				// first, since ExitPuzzle would otherwise ignore the call.
				int selectedIndex = _selectedIndex;
				
				_changedOption = false;
				ExitPuzzle();
				
				EventHelper.RaiseEvent(selectedIndex, OnActivatedOptionEvent);
			}
		}
		
		private void SelectOption(int index)
		{
			// Unhighlights the old option before the index changes; passing -1 only clears the
			// highlight.
			if(HasSelectedOption)
			{
				SelectedOption.SetSelected(false);
			}
			
			_selectedIndex = index;
			
			if(HasSelectedOption)
			{
				SelectedOption.SetSelected(true);
			}
		}
	}
}
