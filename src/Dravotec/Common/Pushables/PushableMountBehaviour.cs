/*
 * Base component that exposes an IPushableMount supplied by subclasses.
 */
using Dravotec.Common.Pushables;
using UnityEngine;
namespace Dravotec.Common.Pushables
{
	public abstract class PushableMountBehaviour : MonoBehaviour
	{
		public abstract IPushableMount PushableMount { get; }
	}
}
