/*
 * Puzzle solved by ringing bells in a given order. Left and right move a highlight along the bells
 * without wrapping. Interact rings the highlighted bell if its cooldown has passed, and each ring
 * is compared with the next expected entry of the order. Reaching the end of the order marks the
 * puzzle completed, and a completion sound is tied to the base completion event while the puzzle
 * is entered.
 */
using System;
using UnityEngine;
using Rewired;

namespace Dravotec.AV_Origin
{
	public class ChurchBellPuzzle : Puzzle
	{
		private readonly ChurchBellBehaviour[] _bells;
		private readonly int[] _correctOrder;

		/// <summary>
		/// -1 means that no bell is highlighted.
		/// </summary>
		private int _selectedBellIndex = -1;
		/// <summary>
		/// Number of correct rings in a row so far; it equals the position in _correctOrder
		/// expected next.
		/// </summary>
		private int _currentCorrectBellIndex;
		AudioClip selectBellAudio;
		AudioClip puzzleCompletedAudio;
		AudioSource audioSource;


		public ChurchBellPuzzle(string puzzleID, ChurchBellBehaviour[] bells, int[] correctOrder, AudioClip selectBellAudio, AudioClip puzzleCompletedAudio, AudioSource audioSource) : base(puzzleID)
		{
			if (bells == null)
				throw new ArgumentNullException("bells");

			if (correctOrder == null)
				throw new ArgumentNullException("correctOrder");

			_bells = bells;
			_correctOrder = correctOrder;
			this.selectBellAudio = selectBellAudio;
			this.puzzleCompletedAudio = puzzleCompletedAudio;
			this.audioSource = audioSource;
		}

		private bool HasSelectedBell
		{
			get
			{
				return _selectedBellIndex >= 0 && _selectedBellIndex < _bells.Length;
			}
		}

		private ChurchBellBehaviour SelectedBell
		{
			get
			{
				// Not bounds-checked, so callers test HasSelectedBell first.
				return _bells[_selectedBellIndex];
			}
		}


		public override void EnterPuzzle()
		{
			base.EnterPuzzle();

			//select the first bell
			SelectBell(0);
			OnCompletedPuzzle += HandleOnCompletedPuzzle;

		}

		public override void ExitPuzzle()
		{
			base.ExitPuzzle();

			//unselect
			SelectBell(-1);
			OnCompletedPuzzle -= HandleOnCompletedPuzzle;
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			UpdateInput();
			if (CheckCompleted())
				SetCompleted();
		}

		private void UpdateInput()
		{
			// Right is checked first, so left is ignored in a frame where both register.
			if (PuzzleInput.IsLimitedPuzzleRight())
			{
				if (_selectedBellIndex < _bells.Length - 1)
				{
					SelectBell(_selectedBellIndex + 1);
					PlayAudioClip(selectBellAudio);
				}
			}
			else if (PuzzleInput.IsLimitedPuzzleLeft())
			{
				if (_selectedBellIndex >= 1)
				{
					SelectBell(_selectedBellIndex - 1);
					PlayAudioClip(selectBellAudio);
				}
			}

			if (HasSelectedBell && PuzzleInput.IsLimitedPuzzleInteract() && SelectedBell.CanBeActivated)
			{
				ActivateBell(_selectedBellIndex);
			}
		}

		private bool CheckCompleted()
		{
			// With an empty order this is true on the first update.
			return _currentCorrectBellIndex >= _correctOrder.Length;
		}

		private void ActivateBell(int index)
		{
			_bells[index].Activate();

			if (_currentCorrectBellIndex >= 0 && _currentCorrectBellIndex < _correctOrder.Length)
			{
				// A wrong bell restarts from the beginning, even if it is the first of the order:
				// with order {2, 0, 1}, ringing 2, 0, 2 leaves the count at 0, not 1.
				if (_correctOrder[_currentCorrectBellIndex] == index)
					_currentCorrectBellIndex++;
				else
					_currentCorrectBellIndex = 0;
			}
		}

		private void SelectBell(int index)
		{
			// The old bell is deselected before the index changes, so only one bell is highlighted
			// at a time.
			if (HasSelectedBell)
				SelectedBell.SetSelected(false);

			_selectedBellIndex = index;

			if (HasSelectedBell)
				SelectedBell.SetSelected(true);
		}

		private void HandleOnCompletedPuzzle(object sender, System.EventArgs e)
		{
			PlayAudioClip(puzzleCompletedAudio);
		}


		private void PlayAudioClip(AudioClip clip)
		{
			if ((audioSource != null) && (clip != null))
			{
				audioSource.PlayOneShot(clip);
			}
		}
	}
}
