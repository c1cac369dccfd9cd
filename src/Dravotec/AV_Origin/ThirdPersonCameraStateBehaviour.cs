/*
 * Lets a component assigned in the inspector supply an IThirdPersonCameraState to the third-person
 * camera.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public abstract class ThirdPersonCameraStateBehaviour : MonoBehaviour
	{
		public abstract IThirdPersonCameraState State { get; }
	}
}
