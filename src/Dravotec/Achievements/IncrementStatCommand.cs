/*
 * A command that, when executed, adds a fixed positive amount to a named stat through
 * Achievements.
 */
namespace Dravotec.Achievements
{
	using System;

	using UnityEngine;


	public class IncrementStatCommand : Command
	{
		private readonly string name;
		private readonly int incremention;


		public IncrementStatCommand( string name, int incremention )
		{
			if ( string.IsNullOrEmpty( name ) )
			{
				throw new ArgumentNullException( "name" );
			}

			// Zero and negative amounts are rejected, so the command can only raise a stat.
			if ( incremention <= 0 )
			{
				throw new ArgumentOutOfRangeException( "incremention" );
			}

			this.name = name;
			this.incremention = incremention;
		}


		protected override void DoExecute()
		{
			Achievements.IncrementStat( name, incremention );
		}
	}
}
