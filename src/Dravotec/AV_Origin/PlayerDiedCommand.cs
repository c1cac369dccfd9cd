/*
 * Wraps one call to the death behaviour's Die, passing along whether the death was from a fall.
 * The behaviour is required at construction.
 */
using System;

namespace Dravotec.AV_Origin
{
	public class PlayerDiedCommand : ICommand
	{
		private readonly DeathBehaviour _deathBehaviour;
		private readonly bool _isFallDeath;
		
		public PlayerDiedCommand(DeathBehaviour deathBehaviour, bool isFallDeath)
		{
			if (deathBehaviour == null) {
				throw new ArgumentNullException("deathBehaviour");
			}
			
			_deathBehaviour = deathBehaviour;
			_isFallDeath = isFallDeath;
		}
		
		public void Execute()
		{
			_deathBehaviour.Die(_isFallDeath);
		}
	}
}
