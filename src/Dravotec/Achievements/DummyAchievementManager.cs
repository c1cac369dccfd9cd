/*
 * An achievement manager whose every method accepts its arguments and does nothing, so callers can
 * run without any achievement backend.
 */
namespace Dravotec.Achievements
{
	using UnityEngine;


	public class DummyAchievementManager : IAchievementManager
	{
		public DummyAchievementManager()
		{
		}


		public void UnlockAchievement( string name  )
		{
		}


		public void IncrementStat( string name, int incremention )
		{
		}


		public void IncrementStat( string name, float incremention )
		{
		}


		public void SetStat( string name, int data )
		{
		}


		public void SetStat( string name, float data )
		{
		}
	}
}
