/*
 * Runs an UnlockAchievementCommand built once in Awake from achievementName, so later changes to
 * the name have no effect.
 */
namespace Dravotec.Achievements {
	using UnityEngine;

	public class UnlockAchievementCommandBehaviour : CommandBehaviour {

		public string achievementName;
		UnlockAchievementCommand unlockAchievementCommand;

		void Awake()
		{
			unlockAchievementCommand = new UnlockAchievementCommand(achievementName);
		}

		protected override void DoExecute ()
		{
			unlockAchievementCommand.Execute();			
		}
	}
}
