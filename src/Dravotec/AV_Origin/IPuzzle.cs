using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Representation of a puzzle object.
    /// </summary>
    public interface IPuzzle
    {
		/// <summary>
		/// Event that is called when the player has entered the puzzle.
		/// </summary>
		event System.EventHandler<System.EventArgs> OnEnteredPuzzle;

		/// <summary>
		/// Event that is called when the player has exited the puzzle.
		/// </summary>
		event System.EventHandler<System.EventArgs> OnExitedPuzzle;

		/// <summary>
		/// Event that is called when the puzzle has completed.
		/// </summary>
		event System.EventHandler<System.EventArgs> OnCompletedPuzzle;

		/// <summary>
		/// Gets the puzzle ID.
		/// </summary>
		/// <value>The puzzle ID.</value>
		string PuzzleID { get; }

		/// <summary>
		/// Gets a boolean indicating whether this <see cref="Dravotec.AV_Origin.IPuzzle"/> is completed.
		/// </summary>
		bool IsCompleted { get; }

		/// <summary>
		/// Gets a boolean that indicates whether or not this puzzle is currently accespting players input.
		/// </summary>
		bool CanGetInput { get; }

		/// <summary>
		/// Gets the strings and sprites used when a tutorial-appendix is showed.
		/// Can be null
		/// </summary>
		/// <value>An array of strings and sprites</value>
		TutorialSpriteStringContainer[] TutorialMessages { get; }

		/// <summary>
		/// Initializes the specified playerController and tutorialMessages.
		/// </summary>
		/// <param name="playerController">Player controller</param>
		/// <param name="tutorialMessages">Tutorial messages</param>
		void Initialize(PlayerController playerController, TutorialSpriteStringContainer[] tutorialMessages);

		/// <summary>
		/// Tells the puzzle the player has entered it
		/// </summary>
		void EnterPuzzle();

		/// <summary>
		/// Tells the puzzle to update itself
		/// </summary>
		void OnUpdate();

		/// <summary>
		/// Tells the puzzle the player has left it
		/// </summary>
		void ExitPuzzle();

		/// <summary>
		/// Tells the puzzle it has been completed
		/// </summary>
		void SetCompleted();
	}
}
