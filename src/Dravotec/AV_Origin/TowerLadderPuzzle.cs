/*
 * Runs the tower ladder puzzle. Up/down picks a speed control, left/right changes its disk speed,
 * and interact starts the mechanism. Activation drops the ball into the start socket, which hands
 * it to the first disk at its end. The disks then turn together, driven by one shared value
 * advanced each frame. At each whole step, a ball moves on from a disk at position 72 to the next
 * disk if that disk is at 0, or to the correct socket from the last disk. An incorrect socket
 * receiving the ball stops the disks. Reaching the correct socket's end marks the puzzle solved
 * and completes it after a delay.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class TowerLadderPuzzle : Puzzle
	{
		private const string _animatorSolvedParamName = "Solved";

		private const float _solvedDelay = 3.5f;

		private readonly TowerLadderPuzzleSpeedControlBehaviour[] _speedControls;
		private readonly TowerLadderPuzzleDiskBehaviour[] _disks;

		private readonly TowerLadderPuzzleBallSocket _startSocket;
		private readonly TowerLadderPuzzleBallSocket[] _incorrectSockets;
		private readonly TowerLadderPuzzleBallSocket _correctSocket;

		private readonly Transform _ballTransform;
		private readonly TowerLadderPuzzleBallSocket _finalSocket;

		private readonly Animator _animator;

		/// <summary>
		/// -1 means no control is selected; HasSelectedControl checks the range.
		/// </summary>
		private int _selectedIndex = 0;

		private bool _puzzleActive;
		private bool _disksActive;
		private bool _incorrect;
		private bool _solved;

		/// <summary>
		/// Rotation clock whose integer part counts steps since activation; ActivatePuzzle resets
		/// it to zero.
		/// </summary>
		private float _currentPuzzleValue = 0.0f;
		private const float _diskRotationSpeed = 24.0f;

		private const float _incorrectDiskRotationSpeed = 40.0f;

		private float _solvedTime;

		/// <summary>
		/// Holds the selection while the mechanism runs with the selection cleared, so it can be
		/// restored afterwards.
		/// </summary>
		private int _cachedSelectedIndex;

		public TowerLadderPuzzle (string puzzleID, TowerLadderPuzzleSpeedControlBehaviour[] speedControls, TowerLadderPuzzleDiskBehaviour[] disks, TowerLadderPuzzleBallSocket startSocket, TowerLadderPuzzleBallSocket[] incorrectSockets, TowerLadderPuzzleBallSocket correctSocket, Transform ballTransform, TowerLadderPuzzleBallSocket finalSocket, Animator animator) : base (puzzleID)
		{
			if (speedControls == null || speedControls.Length == 0)
			{
				throw new ArgumentNullException ("speedControls");
			}
			if (disks == null || disks.Length == 0)
			{
				throw new ArgumentNullException ("disks");
			}
			if (speedControls.Length != disks.Length)
			{
				throw new ArgumentException ("The number of speedControls needs to match the number of disks");
			}
			if (startSocket == null)
			{
				throw new ArgumentNullException ("startSocket");
			}
			if (incorrectSockets == null)
			{
				throw new ArgumentNullException ("incorrectSockets");
			}
			if (correctSocket == null)
			{
				throw new ArgumentNullException ("correctSocket");
			}
			if (ballTransform == null)
			{
				throw new ArgumentNullException ("ballTransform");
			}
			if (finalSocket == null)
			{
				throw new ArgumentNullException ("finalSocket");
			}
			if (animator == null)
			{
				throw new ArgumentNullException ("animator");
			}

			_speedControls = speedControls;
			_disks = disks;
			_startSocket = startSocket;
			_incorrectSockets = incorrectSockets;
			_correctSocket = correctSocket;
			_ballTransform = ballTransform;
			_finalSocket = finalSocket;
			_animator = animator;
		}

		public event EventHandler <object, EventArgs> OnSelectControl;
		public event EventHandler <object, EventArgs> OnSetSpeedHigher;
		public event EventHandler <object, EventArgs> OnSetSpeedLower;
		public event EventHandler <object, EventArgs> OnActivateMechanic;
		public event EventHandler <object, EventArgs> OnDeactivateMechanic;
		public event EventHandler <object, EventArgs> OnBallEnteredNextDisk;
		public event EventHandler <object, EventArgs> OnPuzzleComplete;

		public bool HasSelectedControl
		{
			get
			{
				return _selectedIndex >= 0 && _selectedIndex < _speedControls.Length;
			}
		}
		public TowerLadderPuzzleSpeedControlBehaviour SelectedControl
		{
			get
			{
				return _speedControls[_selectedIndex];
			}
		}

		public override void EnterPuzzle ()
		{
			base.EnterPuzzle ();
			_cachedSelectedIndex = 0;
			SelectControl (0);
			for (int i = 0; i < _incorrectSockets.Length; i++)
			{
				_incorrectSockets[i].OnBallAddedEvent += HandleIncorrectBallAddedEvent;
			}
			_correctSocket.OnBallReachedEndEvent += HandleCorrectBallReachedEndEvent;
		}
		public override void ExitPuzzle ()
		{
			// While the mechanism is running and the puzzle isn't completed, exiting is ignored,
			// leaving the selection and socket subscriptions in place.
			if (IsCompleted || !_puzzleActive)
			{
				base.ExitPuzzle ();
				SelectControl (-1);
				for (int i = 0; i < _incorrectSockets.Length; i++)
				{
					_incorrectSockets[i].OnBallAddedEvent -= HandleIncorrectBallAddedEvent;
				}
				_correctSocket.OnBallReachedEndEvent -= HandleCorrectBallReachedEndEvent;
			}
		}
		public override void SetCompleted ()
		{
			base.SetCompleted ();
			_animator.SetBool (_animatorSolvedParamName, true);
			EventHelper.RaiseEvent (this, OnPuzzleComplete, EventArgs.Empty);
		}

		public override void OnUpdate ()
		{
			base.OnUpdate ();
			// Input is read only while the mechanism is idle; while it runs, only disk rotation
			// advances.
			if (_puzzleActive)
			{
				UpdatePuzzle ();
			}
			else
			{
				UpdateInput ();
			}
		}

		private void UpdatePuzzle ()
		{
			if (_solved)
			{
				// Once _solvedDelay (3.5 s) has accumulated, SetCompleted is called; the disks
				// keep rotating meanwhile.
				_solvedTime += Time.deltaTime;
				if (_solvedTime >= _solvedDelay)
				{
					SetCompleted ();
				}
				UpdateDiskRotation ();
			}
			else if (_disksActive)
			{
				UpdateDiskRotation ();
				// The attempt ends when no disk reports IsRotating: the mechanism goes idle, the
				// cached selection is restored and OnDeactivateMechanic fires.
				bool allStopped = true;
				for (int i = 0; i < _disks.Length; i++)
				{
					if (_disks[i].IsRotating)
					{
						allStopped = false;
						break;
					}
				}
				if (allStopped && !_solved)
				{
					_puzzleActive = false;
					SelectControl (_cachedSelectedIndex);
					EventHelper.RaiseEvent (this, OnDeactivateMechanic, EventArgs.Empty);
				}
			}
		}

		private void UpdateDiskRotation ()
		{
			int oldStep = (int)_currentPuzzleValue;
			// 24 steps per second normally and 40 after an incorrect socket took the ball. At 60
			// fps, a normal frame adds 0.4 steps.
			_currentPuzzleValue += Time.deltaTime * (_incorrect ? _incorrectDiskRotationSpeed : _diskRotationSpeed);
			for (int i = 0; i < _disks.Length; i++)
			{
				_disks[i].OnUpdateDisks (_currentPuzzleValue);
			}
			int newStep = (int)_currentPuzzleValue;
			if (newStep != oldStep)
			{
				// Every whole step crossed this frame is processed in order, so a frame going from
				// 3.9 to 5.2 still checks steps 4 and 5.
				for (int step = oldStep + 1; step <= newStep; step++)
				{
					for (int i = 0; i < _disks.Length; i++)
					{
						_disks[i].OnCheckDiskStep (step);
					}
					for (int i = 0; i < _disks.Length; i++)
					{
						// A ball transfers only on a step where its disk reports position 72. If
						// the next disk is not at 0 then, the ball stays where it is for that
						// step.
						if (_disks[i].BallSocket.HasBall && _disks[i].GetPositionForStep (step) == 72)
						{
							if (i == _disks.Length - 1)
							{
								_correctSocket.AddBall (_disks[i].BallSocket.RemoveBall ());
								EventHelper.RaiseEvent (this, OnBallEnteredNextDisk, EventArgs.Empty);
							}
							else if (_disks[i + 1].GetPositionForStep (step) == 0)
							{
								_disks[i + 1].BallSocket.AddBall (_disks[i].BallSocket.RemoveBall ());
								EventHelper.RaiseEvent (this, OnBallEnteredNextDisk, EventArgs.Empty);
							}
						}
					}
				}
			}
		}

		private void UpdateInput ()
		{
			// Up/down move the selection, clamped to the first and last control, but not while the
			// selected control is animating.
			if (PuzzleInput.IsLimitedPuzzleDown ())
			{
				if (!HasSelectedControl || !SelectedControl.IsAnimating)
				{
					if (_selectedIndex < _speedControls.Length - 1)
					{
						SelectControl (_selectedIndex + 1);
					}
				}
			}
            else if (PuzzleInput.IsLimitedPuzzleUp ())
            {
                if (!HasSelectedControl || !SelectedControl.IsAnimating)
                {
                    if (_selectedIndex >= 1)
                    {
                        SelectControl(_selectedIndex - 1);
                    }
                }
			}
			if (HasSelectedControl && !SelectedControl.IsAnimating)
			{
				// Events fire only if SetNextSpeed or SetPrevSpeed actually changed DiskSpeed,
				// found by comparing before and after.
				int oldDiskSpeed = SelectedControl.DiskSpeed;
				if (PuzzleInput.IsLimitedPuzzleRight ())
				{
					SelectedControl.SetNextSpeed ();
				}
				else if (PuzzleInput.IsLimitedPuzzleLeft ())
				{
					SelectedControl.SetPrevSpeed ();
				}
				else if (!_puzzleActive && PuzzleInput.IsLimitedPuzzleInteract ())
				{
					ActivatePuzzle ();
					return;
				}
				if (SelectedControl.DiskSpeed > oldDiskSpeed)
				{
					EventHelper.RaiseEvent (this, OnSetSpeedHigher, EventArgs.Empty);
				}
				else if (SelectedControl.DiskSpeed < oldDiskSpeed)
				{
					EventHelper.RaiseEvent (this, OnSetSpeedLower, EventArgs.Empty);
				}
			}
		}
		private void ActivatePuzzle ()
		{
			_puzzleActive = true;
			_disksActive = false;
			_incorrect = false;
			// The selection is cached and cleared so no control shows as selected while the disks
			// run.
			_cachedSelectedIndex = _selectedIndex;
			SelectControl (-1);
			_currentPuzzleValue = 0.0f;
			for (int i = 0; i < _disks.Length; i++)
			{
				_disks[i].ActivateDisk ();
			}
			// Removed again in HandleStartBallReachedEndEvent, so the handler runs once per
			// activation.
			_startSocket.OnBallReachedEndEvent += HandleStartBallReachedEndEvent;
			_startSocket.AddBall (_ballTransform);
			// Clears any ball reference left in an incorrect socket by the last attempt; each
			// RemoveBall raises its removed event even when the socket is empty.
			for (int i = 0; i < _incorrectSockets.Length; i++)
			{
				_incorrectSockets[i].RemoveBall ();
			}
			EventHelper.RaiseEvent (this, OnActivateMechanic, EventArgs.Empty);
		}

		private void SelectControl (int index)
		{
			// The old control is deselected before the index changes, and OnSelectControl fires
			// even when the new index is -1.
			if (HasSelectedControl)
			{
				SelectedControl.SetSelected (false);
			}

			_selectedIndex = index;
			EventHelper.RaiseEvent (this, OnSelectControl, EventArgs.Empty);

			if (HasSelectedControl)
			{
				SelectedControl.SetSelected (true);
			}
		}

		private void HandleStartBallReachedEndEvent (TowerLadderPuzzleBallSocket socket)
		{
			_startSocket.OnBallReachedEndEvent -= HandleStartBallReachedEndEvent;
			_startSocket.RemoveBall ();
			_disks[0].BallSocket.AddBall (_ballTransform);
			// UpdatePuzzle advances the rotation clock only once this is set, so the disks hold
			// until the ball is on the first disk.
			_disksActive = true;
		}
		private void HandleIncorrectBallAddedEvent (TowerLadderPuzzleBallSocket socket)
		{
			for (int i = 0; i < _disks.Length; i++)
			{
				_disks[i].DeactivateDisk ();
			}
			_incorrect = true;
		}
		private void HandleCorrectBallReachedEndEvent (TowerLadderPuzzleBallSocket socket)
		{
			_finalSocket.AddBall (socket.RemoveBall ());
			_animator.SetBool (_animatorSolvedParamName, true);
			for (int i = 0; i < _disks.Length; i++)
			{
				_disks[i].DeactivateDisk ();
			}
			_solved = true;
		}
	}
}
