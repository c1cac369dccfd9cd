/*
 * Exposes a component's stealth volume so detection events can be matched to it.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public abstract class StealthVolumeBehaviour : MonoBehaviour
	{
		public abstract IStealthVolume StealthVolume { get; }
	}
}
