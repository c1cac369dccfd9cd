/*
 * When executed, reports the completion of a fixed level index, plus the matching progress,
 * through the given GameEventListener.
 */
namespace Dravotec.AV_Origin
{
	public class LevelCompletedGameEventCommand : Command
	{
		private GameEventListener gameEventListener;
		private readonly int levelID;

		public LevelCompletedGameEventCommand(GameEventListener gameEventListener, int levelID)
		{
			this.levelID = levelID;
			this.gameEventListener = gameEventListener;
		}

		protected override void DoExecute()
		{
			gameEventListener.AddLevelCompletion(levelID);
		}
	}
}
