/*
 * Debug button at the screen's top-left that resets all Steam stats and, because the argument is
 * true, achievements too.
 */
using UnityEngine;


using Steamworks;




public class SteamAchievementsDebugView : MonoBehaviour {

	private void OnGUI(){
		if(GUI.Button(new Rect(0, 0, 400, 40), "Reset all steam achievements and stats")){
			SteamUserStats.ResetAllStats(true);
		}
	}
}
