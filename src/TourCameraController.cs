/*
 * Plays one timed shot of a camera tour. OnEnable registers the camera with its TourController
 * under its ID, replacing another camera that holds that ID. StartShot records the local start
 * pose and enables the camera. Update then animates rotation and position over LifeTimeInSeconds,
 * restores the start pose and raises ShotDoneEvent, which the controller uses to move to the next
 * shot. The gizmo methods preview the end pose in the editor.
 */
using UnityEngine;
using System;

public class TourCameraController : MonoBehaviour {
    /// <summary>
    /// The ID is the key in the controller's sorted list, so tours play shots in ascending ID
    /// order.
    /// </summary>
    public int ID;
    public int LifeTimeInSeconds;
    public Vector3 RotationVector;
    public Vector3 MoveVector;
    public bool movementRelativeToRotation;
    public float TimeLeft { get; private set; }
    public EventHandler<EventArgs> ShotDoneEvent;
    public TourController tourController;
    public CameraBehaviour cam;

    private Vector3 startPosition;
    private Quaternion startRotation;
    private Vector3 endPosition;
    private Quaternion endRotation;

    /// <summary>
    /// A free ID adds this camera, and an ID held by another camera is overridden. A camera that is
    /// already registered is left as it is.
    /// </summary>
    private void OnEnable() {
        if (!this.tourController.HasTourCamera(ID))
            this.tourController.AddTourCamera(this);
        else if (!this.tourController.HasTourCamera(this))
            this.tourController.OverrideTourCamera(this);
        // The camera component stays enabled only if a shot is still running.
        if (!this.ShotInProgress)
            this.TimeLeft = 0;
        this.cam.Enabled = this.ShotInProgress;
    }

    private void OnDestroy() {
        if (this.tourController != null && this.tourController.HasTourCamera(this))
            this.tourController.RemoveTourCamera(this);
    }

    public void StartShot() {
        // A LifeTimeInSeconds of zero or less leaves TimeLeft not positive. Update then never runs
        // the shot, and ShotDoneEvent is not raised.
        this.TimeLeft = this.LifeTimeInSeconds;
        this.startPosition = this.transform.localPosition;
        this.startRotation = this.transform.localRotation;
        this.cam.Enabled = true;
    }

    public bool ShotInProgress { get { return this.TimeLeft > 0; } }
    /// <summary>
    /// Cancelling puts the transform back to the pose saved in StartShot. A finished shot ends the
    /// same way.
    /// </summary>
    public void CancelShot() {
        this.TimeLeft = 0;
        this.cam.Enabled = false;
        this.transform.localPosition = this.startPosition;
        this.transform.localRotation = this.startRotation;
    }

    void Update () {
        if(this.TimeLeft>0) {
            this.TimeLeft-= Time.deltaTime;

            if(this.TimeLeft>0) { // make sure not to set the position and rotation back to begin
                // With LifeTimeInSeconds 4 and TimeLeft 1, progress is 1 - 1/4 = 0.75.
                float progress = (1.0f - (this.TimeLeft / this.LifeTimeInSeconds));
                // Rotation is set from the start angles each frame, not added to the current
                // angles.
                this.transform.localEulerAngles = this.startRotation.eulerAngles + progress * this.RotationVector;
                if(this.movementRelativeToRotation) {
                    // Each frame adds its share of MoveVector along the current local axes. Those
                    // axes turn with the rotation, so the path curves, and z moves along -forward.
                    // For example, with x 10, lifetime 5 and deltaTime 0.02, the camera moves 0.04
                    // right per frame.
                    this.transform.position += this.transform.right * (Time.deltaTime / this.LifeTimeInSeconds) * this.MoveVector.x;
                    this.transform.position += this.transform.up * (Time.deltaTime / this.LifeTimeInSeconds) * this.MoveVector.y;
                    this.transform.position += -this.transform.forward * (Time.deltaTime / this.LifeTimeInSeconds) * this.MoveVector.z;
                } else {
                    // Absolute mode interpolates linearly from the start position, reaching the
                    // full MoveVector at progress 1.
                    this.transform.localPosition = this.startPosition + progress * this.MoveVector;
                }
            } else {
                // The pose is reset before the event, so the next shot, possibly this camera's own
                // when looping, starts from the saved pose.
                this.CancelShot();
                EventHelper.RaiseEvent(this, this.ShotDoneEvent);
            }
        }
    }

    private void OnDrawGizmos() {
        Gizmos.DrawIcon(this.transform.localPosition, "CameraIcon.png", true);
    }

    private void OnDrawGizmosSelected() {
        // In edit mode the start pose follows the transform; in play mode the pose saved by
        // StartShot is used.
        if (!Application.isPlaying) {
            this.startPosition = this.transform.localPosition;
            this.startRotation = this.transform.localRotation;
        }
        // The previewed end pose matches the absolute movement mode, not the curved path of the
        // relative mode.
        this.endPosition = this.startPosition + this.MoveVector;
        this.endRotation.eulerAngles = this.startRotation.eulerAngles + this.RotationVector;

        Gizmos.color = Color.grey;
        if (this.cam != null && this.cam.Initialized)
            GizmoUtils.DrawFrustum(this.transform.localPosition, this.transform.localRotation, this.cam.Camera.FieldOfView, this.cam.Camera.FarClip, this.cam.Camera.AspectRatio);

        Gizmos.color = new Color(0.8f,0.8f,0.2f, 0.3f);
        Gizmos.DrawIcon(this.endPosition, "CameraTransparentIcon.png", true);
        GizmoUtils.DrawDashedLine(this.startPosition, this.MoveVector.normalized, Vector3.Distance(this.startPosition, this.endPosition), 10);
        if (this.cam != null && this.cam.Initialized)
            GizmoUtils.DrawFrustum(this.endPosition, this.endRotation, this.cam.Camera.FieldOfView, this.cam.Camera.FarClip, this.cam.Camera.AspectRatio);
    }
}
