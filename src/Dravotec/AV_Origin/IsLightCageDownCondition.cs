/*
 * Passes only while the referenced pillar reports its light cage lowered, reading IsDown on each
 * query.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class IsLightCageDownCondition : Condition
	{
		[SerializeField]
		private ThroneRoomOilIgnitePillarBehaviour _oilPillar;

        public override bool Passes
		{
			get
			{
				return _oilPillar.IsDown;
			}
		}

		void Awake ()
		{
		}
	}
}
