/*
 * Plays a timed run of camera shots. StartCutScene records the active camera, switches the
 * configured objects, turns every shot camera's GameObject off and blends to cameras[0]. Update
 * then hands each later camera to the CameraController when its cumulative time is reached, and
 * ends after the last shot. Any key release or mouse press seen in OnGUI ends it early.
 * StopCutScene reverses the object switches, returns to the recorded camera and raises
 * raiseCutSceneEndedEvent. cameras and shotTimesInSeconds are read by the same index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CutSceneBehaviour : MonoBehaviour {
    public event EventHandler<CutSceneEndedEventArgs> raiseCutSceneEndedEvent;

    public CameraController cameraController;
    public List<GameObject> gameObjectsToActivate = new List<GameObject>();
    public List<GameObject> gameObjectsToDeactivate = new List<GameObject>();
    public List<Camera> cameras;
    public List<float> shotTimesInSeconds;

    /// <summary>
    /// Timing uses the system clock, not Unity's scaled game time.
    /// </summary>
    private DateTime startTime = DateTime.Now;
    private int currentShot;
    private bool started;
    private Camera returnCamera;

    void Start() {
    }

    public void StartCutScene(ITransformationBlendStrategy transitionToFirstCameraBlendStrategy, float transitionToFirstCameraBlendTime) {
        InitializeCutScene();
        cameraController.TransitionToCamera(cameras[0], transitionToFirstCameraBlendStrategy, transitionToFirstCameraBlendTime);
    }

    public void StartCutScene(ITransformBlendStrategy transitionToFirstCameraBlendStrategy, float transitionToFirstCameraBlendTime) {
        InitializeCutScene();
        cameraController.TransitionToCamera(cameras[0], transitionToFirstCameraBlendStrategy, transitionToFirstCameraBlendTime);
    }

    public void StopCutScene() {
        started = false;

        SetConfiguredObjectsActivity(false);
        cameraController.ActivateCamera(returnCamera, true);

        OnRaiseCutSceneEndedEvent(new CutSceneEndedEventArgs(this));
    }

    void InitializeCutScene() {
        // Recorded before any switching, so StopCutScene can return to the camera that was active
        // at start.
        returnCamera = cameraController.ActiveCamera;
        started = true;
        currentShot = 0;
        startTime = DateTime.Now;

        SetConfiguredObjectsActivity(true);

        foreach (var curCamera in cameras) {
            curCamera.gameObject.SetActive(false);
        }
    }

    void OnGUI() {
        // Any key should exit the cutscene
        if (started) {
            if (Event.current.type == EventType.KeyUp || Event.current.type == EventType.MouseDown) {
                StopCutScene();
            }
        }
    }

    void Update() {
        if (started && cameras.Count > 0) {
            var currentShotTimeInMilliseconds = 0f;

            // Shot i ends once the summed times of shots 0 to i have passed, and the sum is in
            // seconds. Example: times 2, 3 and 5 switch at 2 s and 5 s and stop at 10 s.
            for (var i = 0; i <= currentShot; i++) {
                currentShotTimeInMilliseconds += shotTimesInSeconds[i];
            }

            if (DateTime.Now.Subtract(startTime).TotalMilliseconds >= currentShotTimeInMilliseconds * 1000) {
                if (currentShot < cameras.Count - 1) {
                    currentShot++;
                    cameraController.ActivateCamera(cameras[currentShot], false);
                } else {
                    StopCutScene();
                }
            }
        }
    }

    /// <summary>
    /// Called with true on start and false on stop, so the two lists are always flipped in opposite
    /// directions.
    /// </summary>
    void SetConfiguredObjectsActivity(bool active) {
        foreach (var gameObject in gameObjectsToActivate) {
            gameObject.SetActive(active);
        }

        foreach (var gameObject in gameObjectsToDeactivate) {
            gameObject.SetActive(!active);
        }
    }

    protected virtual void OnRaiseCutSceneEndedEvent(CutSceneEndedEventArgs e) {
        var handler = raiseCutSceneEndedEvent;

        if (handler != null) {
            handler(this, e);
        }
    }
}
