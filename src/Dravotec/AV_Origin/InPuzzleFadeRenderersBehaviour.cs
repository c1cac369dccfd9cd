namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Also fades while any puzzle is active.
	/// </summary>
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

		/// <summary>
		/// Hides the base Start, so base renderers are never collected unless base Start is called.
		/// </summary>
		void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
			{
				_puzzleSystem = gameState.PuzzleSystem;
			});
		}
	}
}
