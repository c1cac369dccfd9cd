/*
 * A command that logs and then unlocks a named achievement through Achievements; a null or empty
 * name is rejected when the command is built.
 */
namespace Dravotec.Achievements
{
	using System;

	using UnityEngine;


	public class UnlockAchievementCommand : Command
	{
		private readonly string name;


		public UnlockAchievementCommand( string name )
		{
			if ( string.IsNullOrEmpty( name ) )
			{
				throw new ArgumentNullException( "name" );
			}

			this.name = name;
		}


		protected override void DoExecute()
		{
			Debug.Log( "Unlock Achievement: " + name );
			Achievements.UnlockAchievement( name );
		}
	}
}
