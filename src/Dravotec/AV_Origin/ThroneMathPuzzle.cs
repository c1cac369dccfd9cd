/*
 * Runs a puzzle over a row of numerals. Left and right input move a single selection along the
 * row, up and down turn the selected numeral, and the puzzle completes once every numeral reports
 * that it is correct. Each OnUpdate reads input, then ticks every numeral, then checks the
 * solution. Entering the puzzle selects numeral 0 and exiting clears the selection by selecting
 * -1.
 */
using System;

namespace Dravotec.AV_Origin
{
	public class ThroneMathPuzzle : Puzzle
	{
		public event EventHandler<EventArgs> OnSelectionChanged;
		public event EventHandler<EventArgs> OnSelectionMoved;
		public event EventHandler<EventArgs> OnPuzzleComplete;

		private readonly ThroneMathPuzzleNumeral[] _numerals;
		/// <summary>
		/// -1 means nothing is selected. HasSelection also rejects indices past the end, so an
		/// empty array never has a selection, even after Select(0).
		/// </summary>
		private int                                _selectedIndex = -1;

		public bool                   HasSelection     { get { return _selectedIndex >= 0 && _selectedIndex < _numerals.Length; } }
		/// <summary>
		/// Indexing with -1 throws, so callers check HasSelection before reading this.
		/// </summary>
		public ThroneMathPuzzleNumeral      SelectedNumeral  { get { return _numerals[_selectedIndex]; } }

		public ThroneMathPuzzle(string puzzleID, ThroneMathPuzzleNumeral[] numerals)
			: base(puzzleID)
		{
			if (numerals == null)
				throw new ArgumentNullException("numerals");

			_numerals = numerals;
		}

		public override void EnterPuzzle()
		{
			base.EnterPuzzle();

			Select(0);
		}

		public override void ExitPuzzle()
		{
			base.ExitPuzzle();

			Select(-1);
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			UpdateInput();

			for (int i = 0; i < _numerals.Length; i++)
				_numerals[i].OnUpdate();

			CheckSolution();
		}

		private void UpdateInput()
		{
			if (PuzzleInput.IsLimitedPuzzleRight())
			{
				if (_selectedIndex < _numerals.Length - 1)
				{
					Select(_selectedIndex + 1);
					EventHelper.RaiseEvent(this, OnSelectionChanged, EventArgs.Empty);
				}
			}
			else if (PuzzleInput.IsLimitedPuzzleLeft())
			{
				if (_selectedIndex >= 1)
				{
					Select(_selectedIndex - 1);
					EventHelper.RaiseEvent(this, OnSelectionChanged, EventArgs.Empty);
				}
			}

			if (HasSelection)
			{
				if (PuzzleInput.IsLimitedPuzzleUp())
				{
					// The move event fires only when the numeral is not already animating, but
					// MoveUp is called in either case.
					if (!SelectedNumeral.IsAnimating)
					{
						EventHelper.RaiseEvent(this, OnSelectionMoved, EventArgs.Empty);
					}
					SelectedNumeral.MoveUp();
				}
				else if (PuzzleInput.IsLimitedPuzzleDown())
				{
					if (!SelectedNumeral.IsAnimating)
					{
						EventHelper.RaiseEvent(this, OnSelectionMoved, EventArgs.Empty);
					}
					SelectedNumeral.MoveDown();
				}
			}
		}

		private void CheckSolution()
		{
			// Returns at the first wrong numeral. An empty array passes the loop, so it completes
			// on its first update.
			for (int i = 0; i < _numerals.Length; i++)
				if (!_numerals[i].IsCorrect)
					return;

			// Reached on every update in which all the numerals are correct.
			SetCompleted();
			EventHelper.RaiseEvent(this, OnPuzzleComplete, EventArgs.Empty);
		}

		private void Select(int index)
		{
			// The old numeral is unhighlighted before the index changes, so at most one numeral is
			// highlighted at a time.
			if (HasSelection)
				SelectedNumeral.SetSelected(false);

			_selectedIndex = index;

			if (HasSelection)
				SelectedNumeral.SetSelected(true);
		}
	}
}
