/*
 * Moves a pillar's light cage to the configured state and then calls SetCageDown on it. Before
 * that, it runs the down or up command only when the cage would actually change state and that
 * command is assigned.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class SetLightCageDownCommandBehaviour : CommandBehaviour
	{
		[SerializeField]
		private ThroneRoomOilIgnitePillarBehaviour _pillar;
		[SerializeField]
		private bool _setDown;

		[SerializeField]
		private CommandBehaviour _setUpCommand;
		[SerializeField]
		private CommandBehaviour _setDownCommand;

		void Awake ()
		{
		}

		protected override void DoExecute ()
		{
			if (_setDown && !_pillar.IsDown && _setDownCommand != null)
			{
				_setDownCommand.Execute ();
			}
			else if (!_setDown && _pillar.IsDown && _setUpCommand != null)
			{
				_setUpCommand.Execute ();
			}
			_pillar.SetCageDown (_setDown);
		}
	}
}
