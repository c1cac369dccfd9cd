using UnityEngine;
using System;

/// <summary>
/// Event arguments sent when a Draggable was initialized.
/// </summary>
public class DraggableInitializedEventArgs : EventArgs
{
	/// <summary>
	/// Carries no data; only the event itself matters.
	/// </summary>
	public DraggableInitializedEventArgs()
	{
		
	}
}
