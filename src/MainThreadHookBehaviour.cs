/*
 * Rebroadcasts Unity's per-frame Update as raiseUpdateEvent, so code that is not a MonoBehaviour
 * can run once per frame on the main thread. Awake publishes the most recently woken instance
 * through the static Instance.
 */
using UnityEngine;

public class MainThreadHookBehaviour : MonoBehaviour, IMainThreadHook {
	/// <summary>
	/// One EventArgs is reused every frame instead of allocating a new one.
	/// </summary>
	private System.EventArgs emptyEventArgs = new System.EventArgs();

	private static MainThreadHookBehaviour instance = null;

	public static MainThreadHookBehaviour Instance {
		get {
		    return instance;
		}
	}

    public event System.EventHandler<System.EventArgs> raiseUpdateEvent;

	void Awake () {
        instance = this;
	}

	void Update () {
		this.OnRaiseUpdateEvent(emptyEventArgs);
	}

	protected virtual void OnRaiseUpdateEvent(System.EventArgs e)
	{
		// Copying the delegate to a local means a handler removed between the null check and the
		// call cannot cause a null invocation.
		System.EventHandler<System.EventArgs> handler = raiseUpdateEvent;
		if(handler !=null)
			handler(this,e);
	}
}
