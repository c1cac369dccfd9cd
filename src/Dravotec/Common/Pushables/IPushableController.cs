/*
 * Declares a controller that mounts onto a pushable through a mount object, reads a 2D push input
 * and raises mount and dismount events.
 */
using UnityEngine;

namespace Dravotec.Common.Pushables
{
    public interface IPushableController
    {
	    event ContextEventHandler<IPushableController> OnMountedEvent;
	    event ContextEventHandler<IPushableController> OnDismountedEvent;

		bool IsMounted { get; }

		IPushable Pushable { get; }
	    Vector2 InputPushDirection { get; }

		void Mount( IPushableMount mount, IPushable pushable );
	    void Dismount();

	    void OnUpdate();
    }
}
