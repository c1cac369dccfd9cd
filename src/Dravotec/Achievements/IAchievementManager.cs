/*
 * Declares achievement unlocking and stat updates keyed by name, with int and float overloads for
 * both incrementing and setting.
 */
namespace Dravotec.Achievements
{
	public interface IAchievementManager
	{
		void UnlockAchievement( string name );
		void IncrementStat( string name, int incremention );
		void IncrementStat( string name, float incremention );
		void SetStat( string name, int data );
		void SetStat( string name, float data );
	}
}
