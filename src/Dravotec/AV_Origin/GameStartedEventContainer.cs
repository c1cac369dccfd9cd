/*
 * Immutable pairing of a game-state-started callback with the priority it was registered under;
 * the constructor fixes both values.
 */
namespace Dravotec.AV_Origin
{
	public class GameStartedEventContainer 
	{
		public OnGameStateStarted GameStateStartedEvent { get; private set; }

		public GameStartPriority GameStartedEventPriority { get; private set; }

		public GameStartedEventContainer(OnGameStateStarted gameStateStartedEvent, GameStartPriority gameStartedEventPriority)
		{
			GameStateStartedEvent = gameStateStartedEvent;
			GameStartedEventPriority = gameStartedEventPriority;
		}
	}
}
