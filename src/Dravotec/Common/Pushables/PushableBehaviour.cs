/*
 * Base component that exposes an IPushable supplied by subclasses.
 */
using UnityEngine;
namespace Dravotec.Common.Pushables
{
	public abstract class PushableBehaviour : MonoBehaviour
	{
		public abstract IPushable Pushable { get; }
	}
}
