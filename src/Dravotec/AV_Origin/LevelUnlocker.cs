namespace Dravotec.AV_Origin
{
	public class LevelUnlocker
	{
		private LevelsBehaviour _levelsBehaviour;

		/// <summary>
		/// levelLoader is accepted but not stored.
		/// </summary>
		public LevelUnlocker(LevelsBehaviour levelsBehaviour, ASyncLevelLoader levelLoader)
		{
			_levelsBehaviour = levelsBehaviour;
		}

		/// <summary>
		/// Unlock a level.
		/// </summary>
		/// <param name="levelID">Level identifier.</param>
		public void UnlockLevel(string levelID)
		{
			//Loop through levels
			for (int levels = 0; levels < _levelsBehaviour.NumberOfLevels; levels++)
			{
				if (_levelsBehaviour.GetLevel(levels).LevelID == levelID)
				{
					//if level is locked
					if (!_levelsBehaviour.GetLevel(levels).IsUnlocked)
					{
						//Save level is unlocked
						_levelsBehaviour.GetLevel(levels).Unlock();
					}
				}
			}
		}	    		
	}
}
