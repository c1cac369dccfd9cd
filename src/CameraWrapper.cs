using UnityEngine;

/// <summary>
/// A Unity camera as the camera behaviours hand it out: where it looks from and its view settings.
/// </summary>
public class CameraWrapper
{
    private readonly Camera _camera;

    public CameraWrapper(Camera camera)
    {
        _camera = camera;
    }

    public Transform BaseTransform { get { return _camera.transform; } }

    public Vector3 Position { get { return _camera.transform.position; } }

    public float FieldOfView { get { return _camera.fieldOfView; } }

    public float FarClip { get { return _camera.farClipPlane; } }

    public float AspectRatio { get { return _camera.aspect; } }

    public bool Enabled
    {
        get { return _camera.enabled; }
        set { _camera.enabled = value; }
    }
}
