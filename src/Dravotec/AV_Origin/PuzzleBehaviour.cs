using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A puzzle in the level. It builds its puzzle in Awake, registers it with the puzzle system and
    /// initializes it with the player controller when gameplay starts, lets PuzzleInput take input
    /// while the puzzle is entered, and keeps the puzzle's completion in the checkpoints under its
    /// unique ID.
    /// </summary>
    public abstract class PuzzleBehaviour : AVSerializableBehaviour
    {
        [Header("Puzzle")]
        [SerializeField]
        private string _uniquePuzzleID;

        [SerializeField]
        private TutorialSpriteStringContainer[] _tutorialMessages;

        private PuzzleSystem _puzzleSystem;
        private bool _isInPuzzle;

        public IPuzzle Puzzle { get; private set; }

        protected string UniquePuzzleID { get { return _uniquePuzzleID; } }

        protected abstract IPuzzle GetPuzzle();

        protected virtual void Awake()
        {
            Puzzle = GetPuzzle();
            Puzzle.OnEnteredPuzzle += HandleEnteredPuzzle;
            Puzzle.OnExitedPuzzle += HandleExitedPuzzle;
        }

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
            {
                Puzzle.Initialize(gameState.GameplayBehaviour.playerController, _tutorialMessages);
                _puzzleSystem = gameState.PuzzleSystem;
                _puzzleSystem.AddPuzzle(Puzzle);
                OnGameplayStarted(gameState);
            });
        }

        /// <summary>
        /// While the puzzle is entered, puzzle input follows the player controller's puzzle input
        /// blockers.
        /// </summary>
        protected virtual void Update()
        {
            if (_isInPuzzle)
            {
                PuzzleInput.CanRecieveInput = Puzzle.CanGetInput;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (Puzzle != null)
            {
                Puzzle.OnEnteredPuzzle -= HandleEnteredPuzzle;
                Puzzle.OnExitedPuzzle -= HandleExitedPuzzle;

                if (_puzzleSystem != null)
                {
                    _puzzleSystem.RemovePuzzle(Puzzle);
                }
            }

            if (_isInPuzzle)
            {
                PuzzleInput.CanRecieveInput = false;
            }
        }

        protected virtual void OnGameplayStarted(GameState gameState)
        {
        }

        protected virtual void OnEnteredPuzzle()
        {
        }

        protected virtual void OnExitedPuzzle()
        {
        }

        protected override void OnSave(AVSavedCheckpointTO saveData)
        {
            saveData.puzzlesCompletedStates[_uniquePuzzleID] = Puzzle.IsCompleted;
        }

        protected override void OnLoad(AVSavedCheckpointTO saveData)
        {
        }

        /// <summary>
        /// A puzzle saved as completed is completed again once the level has reloaded.
        /// </summary>
        protected override void OnLoadPostLevelLoad(AVSavedCheckpointTO saveData)
        {
            bool completed;
            if (saveData.puzzlesCompletedStates.TryGetValue(_uniquePuzzleID, out completed) && completed && !Puzzle.IsCompleted)
            {
                Puzzle.SetCompleted();
            }
        }

        private void HandleEnteredPuzzle(object sender, EventArgs e)
        {
            _isInPuzzle = true;
            PuzzleInput.CanRecieveInput = Puzzle.CanGetInput;
            OnEnteredPuzzle();
        }

        private void HandleExitedPuzzle(object sender, EventArgs e)
        {
            _isInPuzzle = false;
            PuzzleInput.CanRecieveInput = false;
            OnExitedPuzzle();
        }
    }
}
