using UnityEngine;

/// <summary>
/// Keeps one camera active. A transition flies the active camera along a blend strategy to the new
/// camera's pose, then hands over to the new camera and puts the old one back where it was.
/// </summary>
public class CameraController : MonoBehaviour {
    public Camera activeCamera;

    private Camera transitionCamera;
    private ITransformationBlender transitionBlender;
    private float transitionTime;
    private float transitionProgress;
    private Vector3 transitionStartPosition;
    private Quaternion transitionStartRotation;

    public Camera ActiveCamera {
        get {
            return activeCamera;
        }
    }

    /// <summary>
    /// Cuts to the camera at once and ends a running transition. The previous camera is switched
    /// off: its whole object when deactivatePrevious is set, else only the camera.
    /// </summary>
    public void ActivateCamera(Camera camera, bool deactivatePrevious) {
        EndTransition();

        if (activeCamera != null && activeCamera != camera) {
            if (deactivatePrevious) {
                activeCamera.gameObject.SetActive(false);
            } else {
                activeCamera.enabled = false;
            }
        }

        camera.gameObject.SetActive(true);
        camera.enabled = true;
        activeCamera = camera;
    }

    public void TransitionToCamera(Camera camera, ITransformationBlendStrategy blendStrategy, float blendTime) {
        blendStrategy.FromPosition = activeCamera.transform.position;
        blendStrategy.FromRotation = activeCamera.transform.rotation;
        blendStrategy.ToPosition = camera.transform.position;
        blendStrategy.ToRotation = camera.transform.rotation;
        StartTransition(camera, blendStrategy, blendTime);
    }

    public void TransitionToCamera(Camera camera, ITransformBlendStrategy blendStrategy, float blendTime) {
        blendStrategy.FromPosition = activeCamera.transform.position;
        blendStrategy.FromRotation = activeCamera.transform.rotation;
        blendStrategy.ToTransform = camera.transform;
        StartTransition(camera, blendStrategy, blendTime);
    }

    void StartTransition(Camera camera, ITransformationBlender blender, float blendTime) {
        EndTransition();

        transitionCamera = camera;
        transitionBlender = blender;
        transitionTime = blendTime;
        transitionProgress = 0f;
        transitionStartPosition = activeCamera.transform.position;
        transitionStartRotation = activeCamera.transform.rotation;

        if (blendTime <= 0f) {
            ActivateCamera(camera, false);
        }
    }

    void LateUpdate() {
        if (transitionBlender == null) {
            return;
        }

        transitionProgress = Mathf.Min(transitionProgress + Time.deltaTime / transitionTime, 1f);
        activeCamera.transform.position = transitionBlender.BlendPosition(transitionProgress);
        activeCamera.transform.rotation = transitionBlender.BlendRotation(transitionProgress);

        if (transitionProgress >= 1f) {
            ActivateCamera(transitionCamera, false);
        }
    }

    void EndTransition() {
        if (transitionBlender == null) {
            return;
        }

        transitionBlender = null;
        activeCamera.transform.position = transitionStartPosition;
        activeCamera.transform.rotation = transitionStartRotation;
    }
}
