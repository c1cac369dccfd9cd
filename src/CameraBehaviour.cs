using UnityEngine;

/// <summary>
/// The camera on this object, wrapped for the behaviours that follow or switch it. Enabled turns
/// the camera itself on and off.
/// </summary>
public class CameraBehaviour : GetCameraStrategyBehaviour
{
    private CameraWrapper _camera;

    public bool Initialized { get { return Camera != null; } }

    public bool Enabled
    {
        get { return Initialized && Camera.Enabled; }
        set { Camera.Enabled = value; }
    }

    /// <summary>
    /// Found on first use, so other behaviours can reach it before this one has woken.
    /// </summary>
    public override CameraWrapper Camera
    {
        get
        {
            if (_camera == null)
            {
                var unityCamera = GetComponent<UnityEngine.Camera>();
                if (unityCamera != null)
                {
                    _camera = new CameraWrapper(unityCamera);
                }
            }

            return _camera;
        }
    }
}
