/*
 * Static entry point for achievements and stats that forwards each call to one registered
 * IAchievementManager. Until SetAchievementManager has been called, every call is logged and
 * dropped rather than queued.
 */
namespace Dravotec.Achievements
{
	using System;
	public static class Achievements
	{
		static IAchievementManager achievementManager;

		/// <summary>
		/// Null is rejected with ArgumentNullException; a later call replaces the earlier manager
		/// for all subsequent calls.
		/// </summary>
		public static void SetAchievementManager(IAchievementManager achievementManager)
		{		
			if(achievementManager == null)
			{
				throw new ArgumentNullException("achievement manager null");
			}
			Achievements.achievementManager = achievementManager;
			Logger.Log("[Achievements] Set achievement manager " + achievementManager.ToString());
		}

		public static void UnlockAchievement(string name) 
		{
			if(achievementManager != null)
			{
				achievementManager.UnlockAchievement(name);
			}
			else
			{
				Logger.Log("[Achievements] No achievement manager attached, Achievement is not being unlocked");
			}
		}

		/// <summary>
		/// The int and float overloads each forward to the matching manager overload with the
		/// amount unchanged.
		/// </summary>
		public static void IncrementStat(string name, int incremention)
		{
			if(achievementManager != null)
			{
				achievementManager.IncrementStat(name, incremention);
			}
			else
			{
				Logger.Log("[Achievements] No achievement manager attached, Stat is not being incremented");
			}
		}

		public static void IncrementStat(string name, float incremention)
		{
			if(achievementManager != null)
			{
				achievementManager.IncrementStat(name, incremention);
			}
			else
			{
				Logger.Log("[Achievements] No achievement manager attached, Stat is not being incremented");
			}
		}

		/// <summary>
		/// Sets the stat to data rather than adding to it, unlike IncrementStat.
		/// </summary>
		public static void SetStat(string name, int data)
		{
			if(achievementManager != null)
			{
				achievementManager.SetStat(name, data);
			}
			else
			{
				Logger.Log("[Achievements] No achievement manager attached, Stat is not being set");
			}
		}

		public static void SetStat(string name, float data)
		{
			if(achievementManager != null)
			{
				achievementManager.SetStat(name, data);
			}
			else
			{
				Logger.Log("[Achievements] No achievement manager attached, Stat is not being set");
			}
		}	
	}
}
