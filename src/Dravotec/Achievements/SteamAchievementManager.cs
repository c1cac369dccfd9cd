/*
 * Wraps the Steam user-stats API behind IAchievementManager. The constructor registers three Steam
 * callbacks and requests the current user's stats. Later calls unlock achievements or change
 * integer and float stats, and each change that is made is followed by StoreStats to upload it.
 * Steam's replies arrive asynchronously through the registered callbacks, which only log their
 * results. GetAchievement and GetStat depend on the stats request having completed, so calls made
 * before that reply take the logged failure branch. Cleanup unregisters the callbacks when the
 * manager is no longer used.
 */
using UnityEngine;

using Steamworks;




namespace Dravotec.Achievements {
	public class SteamAchievementManager : IAchievementManager {

		/// <summary>
		/// The callback handles are kept as fields so they stay referenced while registered and can
		/// be unregistered in Cleanup.
		/// </summary>
		protected Callback<UserStatsReceived_t> m_UserStatsReceived;
		protected Callback<UserStatsStored_t> m_UserStatsStored;
		protected Callback<UserAchievementStored_t> m_UserAchievementStored;

		public SteamAchievementManager(){
			// Callbacks are created before RequestCurrentStats so the received reply already has a
			// handler when it arrives.
			m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(HandleUserStatsReceived);
			m_UserStatsStored = Callback<UserStatsStored_t>.Create(HandleUserStatsStored);
			m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(HandleUserAchievementStored);
			SteamUserStats.RequestCurrentStats();
		}

		public void Cleanup(){
			m_UserStatsReceived.Unregister();
			m_UserStatsStored.Unregister();
			m_UserAchievementStored.Unregister();
		}

		/// <summary>
		/// Unlocks only when Steam knows the achievement and reports it as still locked. An already
		/// unlocked achievement is logged and left alone, so repeated calls never call
		/// SetAchievement again.
		/// </summary>
		public void UnlockAchievement(string name){
			bool achievementUnlocked;
			bool success = SteamUserStats.GetAchievement(name, out achievementUnlocked);
			if(success){
				if(!achievementUnlocked){
					SteamUserStats.SetAchievement(name);
					// StoreStats uploads at once, and its outcome is reported later to
					// HandleUserStatsStored.
					SteamUserStats.StoreStats();
				} else {
					Logger.Log(string.Format("[SteamAchievementManager] User already has achievement: {0}", name), Logger.ELogLevel.Normal);
				}
			} else {
				Logger.Log(string.Format("[SteamAchievementManager] Error getting achievement: {0}", name), Logger.ELogLevel.Normal);
			}
		}

		/// <summary>
		/// Read-modify-write of an integer stat. With a stored 3 and an incremention of 2, Steam is
		/// set to 5 and the log reads "from 3 to 5". A failed GetStat leaves the stat untouched and
		/// only logs.
		/// </summary>
		public void IncrementStat(string name, int incremention){
			int currentStat;
			bool success = SteamUserStats.GetStat(name, out currentStat);
			if(success){
				int newStat = currentStat + incremention;
				SteamUserStats.SetStat(name, currentStat + incremention);
				SteamUserStats.StoreStats();
				Logger.Log(string.Format("[SteamAchievementManager] Incremented stat: {0} from {1} to {2}", name, currentStat, newStat), Logger.ELogLevel.Normal);
			} else {
				Logger.Log(string.Format("[SteamAchievementManager] Could not increment stat: {0}", name), Logger.ELogLevel.Normal);
			}
		}

		/// <summary>
		/// Float counterpart of the integer overload. It also logs when StoreStats refuses the
		/// upload, and the increment message is still logged after that.
		/// </summary>
		public void IncrementStat(string name, float incremention){
			float currentStat;
			bool success = SteamUserStats.GetStat(name, out currentStat);
			if(success){
				float newStat = currentStat + incremention;
				SteamUserStats.SetStat(name, newStat);
				if(!SteamUserStats.StoreStats()){
					Logger.Log(string.Format("[SteamAchievementManager] Could not store stats."), Logger.ELogLevel.Normal);
				}
				Logger.Log(string.Format("[SteamAchievementManager] Incremented stat: {0} from {1} to {2}", name, currentStat, newStat), Logger.ELogLevel.Normal);
			} else {
				Logger.Log(string.Format("[SteamAchievementManager] Could not increment stat: {0}", name), Logger.ELogLevel.Normal);
			}
		}

		/// <summary>
		/// Overwrites the stat with data instead of adding to it, and uploads only when Steam
		/// accepted the new value.
		/// </summary>
		public void SetStat(string name, int data){
			bool success = SteamUserStats.SetStat(name, data);
			if(success){
				SteamUserStats.StoreStats();
				Logger.Log(string.Format("[SteamAchievementManager] Set stat: {0} to {1}", name, data), Logger.ELogLevel.Normal);
			} else {
				Logger.Log(string.Format("[SteamAchievementManager] Could not increment stat: {0}", name), Logger.ELogLevel.Normal);
			}
		}

		public void SetStat(string name, float data){
			bool success = SteamUserStats.SetStat(name, data);
			if(success){
				SteamUserStats.StoreStats();
				Logger.Log(string.Format("[SteamAchievementManager] Set stat: {0} to {1}", name, data), Logger.ELogLevel.Normal);
			} else {
				Logger.Log(string.Format("[SteamAchievementManager] Could not increment stat: {0}", name), Logger.ELogLevel.Normal);
			}
		}

		/// <summary>
		/// The store and receive handlers only log Steam's result code, and nothing else reads
		/// them.
		/// </summary>
		private void HandleUserStatsStored(UserStatsStored_t value){
			Logger.Log("[SteamAchievementManager] Stats stored with a result of " + value.m_eResult.ToString(), Logger.ELogLevel.Normal);
		}

		private void HandleUserStatsReceived(UserStatsReceived_t value){
			Logger.Log("[SteamAchievementManager] Stats received with a result of " + value.m_eResult.ToString(), Logger.ELogLevel.Normal); 
		}

		private void HandleUserAchievementStored(UserAchievementStored_t value){
			Logger.Log(string.Format("[SteamAchievementManager] Achievement Stored {0}", value.m_rgchAchievementName), Logger.ELogLevel.Normal);
		}
	}
}
