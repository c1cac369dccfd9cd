using UnityEngine;

/// <summary>
/// Something dragged on the screen; a receiver tests its center against its area.
/// </summary>
public interface IDraggable
{
	Vector2 GetDraggableCenter();
}
