/*
 * Holds the puzzle state shared by the concrete puzzles: completion, whether the player is inside,
 * and enter, exit and complete events, plus an exit on the ExitPuzzle button. Subclasses override
 * EnterPuzzle, OnUpdate and ExitPuzzle and call the base versions so these events still fire.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class Puzzle : IPuzzle
	{
		public Puzzle(string puzzleID)
		{
			PuzzleID = puzzleID;
		}

		public string PuzzleID { get; private set; }

		public bool IsCompleted { get; private set; }

		public bool CanGetInput
		{
			get
			{
				// With no player controller yet, because Initialize has not been called, input is
				// always allowed; otherwise the controller's block flag decides.
				return this._playerController == null || !this._playerController.IsPuzzleInputBlocked;
			}
		}

		private PlayerController _playerController;
		private bool _isInPuzzle;

		public TutorialSpriteStringContainer[] TutorialMessages { get; private set; }

		public void Initialize(PlayerController playerController, TutorialSpriteStringContainer[] tutorialMessages)
		{
			if (playerController == null)
			{
				throw new ArgumentNullException("playerController");
			}

			this._playerController = playerController;
			this.TutorialMessages = tutorialMessages;
		}

		public virtual void EnterPuzzle()
		{
			this._isInPuzzle = true;
			EventHelper.RaiseEvent(this, this.OnEnteredPuzzle, EventArgs.Empty);
		}

		public virtual void OnUpdate()
		{
			if (this.CanGetInput && InputCacher.GetButtonDown("ExitPuzzle", true))
			{
				this.ExitPuzzle();
			}
		}

		public virtual void ExitPuzzle()
		{
			this._isInPuzzle = false;
			EventHelper.RaiseEvent(this, OnExitedPuzzle, EventArgs.Empty);
		}

		public virtual void SetCompleted()
		{
			this.IsCompleted = true;
			EventHelper.RaiseEvent(this, OnCompletedPuzzle, EventArgs.Empty);

			// Completion exits automatically only when the player is inside, so completing a
			// puzzle from outside raises no exit event.
			if (this._isInPuzzle)
			{
				this.ExitPuzzle();
			}
		}

        public event EventHandler<EventArgs> OnEnteredPuzzle;

        public event EventHandler<EventArgs> OnExitedPuzzle;

        public event EventHandler<EventArgs> OnCompletedPuzzle;
    }
}
