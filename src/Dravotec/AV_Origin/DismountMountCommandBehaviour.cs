/*
 * A command that, when executed, dismounts the assigned AIMount if it is mounted, passing the
 * instant flag through.
 */
using UnityEngine;
using Dravotec.AV_Origin;

namespace Dravotec.AV_Origin {
	public class DismountMountCommandBehaviour : CommandBehaviour
	{
		[SerializeField]
		private AIMount _mount = null;

		[SerializeField]
		private bool instant;

		private void Awake()
		{
		}
		protected override void DoExecute()
		{
			if(_mount.IsMounted)
			{
				_mount.Dismount(instant);
			}
		}
	}
}
