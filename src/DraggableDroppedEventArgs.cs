using UnityEngine;
using System;

/// <summary>
/// Event arguments sent when a Draggable was dropped on the screen.
/// </summary>
public class DraggableDroppedEventArgs : EventArgs
{

	private Vector2 dropLocation;
	private object[] draggableArgs;
	
	/// <summary>
	/// The argument array is stored as given, not copied.
	/// </summary>
	public DraggableDroppedEventArgs(Vector2 dropLocation, object[] draggableArgs)
	{
		this.dropLocation = dropLocation;
		this.draggableArgs = draggableArgs;
	}

	/// <returns>
	/// Where the Draggable was dropped on the Screen.
	/// </returns>
	public Vector2 DropLocation
	{
		get { return dropLocation; }
	}

	/// <returns>
	/// The arguments passed to the Draggable.
	/// </returns>
	public object[] DraggableArgs
	{
		get { return draggableArgs; }
	}
}
