using UnityEngine;

/// <summary>
/// Hands out the camera that a behaviour should look from or at, or null when there is none.
/// </summary>
public abstract class GetCameraStrategyBehaviour : MonoBehaviour
{
    public abstract CameraWrapper Camera { get; }
}
