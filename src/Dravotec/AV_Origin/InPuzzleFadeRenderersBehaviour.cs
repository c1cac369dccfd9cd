/*
 * Adds a second puzzle check to the base fade decision: it also fades while its own puzzle system
 * reference, set at gameplay start, has an active puzzle.
 */
namespace Dravotec.AV_Origin
{
	public class InPuzzleFadeRenderersBehaviour : FadeRenderersBehaviour
	{
		private PuzzleSystem _puzzleSystem;

		public override bool ShouldFade
		{
			get
			{
				return base.ShouldFade || (_puzzleSystem != null && _puzzleSystem.ActivePuzzle != null);
			}
		}

		protected override void Start()
		{
			base.Start();
			GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
			{
				_puzzleSystem = gameState.PuzzleSystem;
			});
		}
	}
}
