/*
 * Enumerates how a puzzle or a play session ended.
 */
namespace Dravotec.AV_Origin
{
	public enum PuzzleExitStatusTypes
	{
		PuzzleCompleted,
		PuzzleFailed,
		PuzzleCanceled
	}

	public enum SessionExitStatusTypes
	{
		UserExit,
		AppTerminate,
		UserChanged
	}
}
