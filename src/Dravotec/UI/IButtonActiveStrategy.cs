/*
 * Declares a pluggable rule that decides whether a given button is active.
 */
namespace Dravotec.UI
{
	public interface IButtonActiveStrategy
	{
		bool IsButtonActive( Button button );
	}
}
