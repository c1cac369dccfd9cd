/*
 * Collects the string names used to look up each input action, grouped into menu navigation,
 * gameplay, debug, puzzle, pushable-object and free-fly sets. Each value is spelled exactly like
 * its constant, so code can name inputs by symbol instead of repeating string literals.
 */
namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Because these are const, their values are embedded in any code compiled against them.
	/// Changing a string means rebuilding those callers and keeping it in step with whatever input
	/// setup defines the names.
	/// </summary>
	public static class InputNames
	{
		// ----- NAVIGATION CONTROLS ----- //

		public const string NavigationUp = "NavigationUp";
		public const string NavigationDown = "NavigationDown";
		public const string NavigationLeft = "NavigationLeft";
		public const string NavigationRight = "NavigationRight";
		public const string NavigationSelect = "NavigationSelect";
		public const string NavigationBack = "NavigationBack";
		public const string NavigationTabPrev = "NavigationTabPrev";
		public const string NavigationTabNext = "NavigationTabNext";
		public const string NavigationScrolling = "NavigationScrolling";


		// ----- GAME CONTROLS ----- //

		public const string MovementX = "MovementX";
		/// <summary>
		/// Movement reads X and Z, the horizontal plane in Unity's Y-up space, while rotation below
		/// pairs X with Y.
		/// </summary>
		public const string MovementZ = "MovementZ";
		public const string RotationX = "RotationX";
		public const string RotationY = "RotationY";
		public const string Jump = "Jump";
		public const string Run = "Run";
		public const string OpenIngameMenu = "OpenIngameMenu";
		public const string ReleaseRopeSwing = "ReleaseRopeSwing";
		public const string ThrowWhip = "ThrowWhip";
		public const string Interact = "Interact";
		public const string ToggleTorch = "ToggleTorch";
		public const string ToggleCrouch = "ToggleCrouch";
		public const string GrapplePullObject = "GrapplePullObject";
		public const string GrappleExitPull = "GrappleExitPull";
		public const string SkipConversationLine = "SkipConversationLine";

		public const string HangClimbUp = "HangClimbUp";
		public const string HangRelease = "HangRelease";

		public const string HideTutorial = "HideTutorial";


		// ----- DEBUG ------ //

		public const string ToggleDebugCameraHold = "ToggleDebugCameraHold";
		/// <summary>
		/// Debug actions use the same kind of name as gameplay ones. Only their grouping here sets
		/// them apart.
		/// </summary>
		public const string DebugCameraSpawnCharacter = "DebugCameraSpawnCharacter";
		public const string DebugCameraIncreaseFOV = "DebugCameraIncreaseFOV";
		public const string DebugCameraDecreaseFOV = "DebugCameraDecreaseFOV";
		public const string DebugCameraToggleCharacterControl = "DebugCameraToggleCharacterControl";
		public const string DebugSolvePuzzle = "DebugSolvePuzzle";
		public const string ToggleDebugCamera = "ToggleDebugCamera";
		public const string DebugNextLevel = "DebugNextLevel";

		// ----- PUZZLES ----- //

		public const string PuzzleLeft = "PuzzleLeft";
		public const string PuzzleRight = "PuzzleRight";
		public const string PuzzleUp = "PuzzleUp";
		public const string PuzzleDown = "PuzzleDown";
		public const string PuzzleInteract = "PuzzleInteract";
		public const string PuzzleInteractAlt = "PuzzleInteractAlt";
		public const string ExitPuzzle = "ExitPuzzle";


		// ----- PUSHABLE ----- //

		public const string PushableX = "PushableX";
		public const string PushableZ = "PushableZ";
		public const string PushableDismount = "PushableDismount";


		// ----- FLY ----- //

		public const string FlyMovementX = "FlyMovementX";
		/// <summary>
		/// Free-fly movement repeats the X/Z layout of normal movement under its own names, so the
		/// two sets can be mapped independently.
		/// </summary>
		public const string FlyMovementZ = "FlyMovementZ";
		public const string FlyCamLockAxis = "FlyCamLockAxis";
		public const string FlyRotationX = "FlyRotationX";
		public const string FlyRotationY = "FlyRotationY";
		public const string FlyChangeSpeed = "FlyChangeSpeed";
	}
}
