/*
 * Immutable pairing of an OnGameBehaviourInitialized callback with the GameStartPriority it was
 * registered under; both are set once in the constructor and can only be read afterwards because
 * the setters are private.
 */
namespace Dravotec.AV_Origin
{
    public class GameBehaviourInitializedEventContainer
    {
        public GameBehaviourInitializedEventContainer(OnGameBehaviourInitialized gameBehaviourInitializedEvent, GameStartPriority gameStartedEventPriority)
        {
            GameBehaviourInitializedEvent = gameBehaviourInitializedEvent;
            GameStartedEventPriority = gameStartedEventPriority;
        }

        public OnGameBehaviourInitialized GameBehaviourInitializedEvent
        {
            get;
            private set;
        }

        public GameStartPriority GameStartedEventPriority
        {
            get;
            private set;
        }
    }
}
