/*
 * Plays registered TourCameraControllers one after another in ascending ID order. StartTour resets
 * the index and starts the first shot. Each camera's ShotDoneEvent advances the index and starts
 * the next shot. When Loop is set and at least one camera exists, the index wraps to 0, so
 * tourDoneEvent is not raised; otherwise stepping past the last camera raises it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TourController : MonoBehaviour {
    public ContextEventHandler<TourController> tourDoneEvent;
    public ContextEventHandler<TourController> tourProgressedEvent;
    public bool Loop = true;

    /// <summary>
    /// Values are ordered by camera ID, and currentTourCamera indexes into that order.
    /// </summary>
    private SortedList<int, TourCameraController> tourCameraSortedList = new SortedList<int, TourCameraController>();
    private int currentTourCamera;

    /// <summary>
    /// currentTourCamera is an index into the sorted list, not a camera ID; past the last shot there
    /// is no current camera.
    /// </summary>
    public TourCameraController CurrentCamera { get { return this.currentTourCamera < this.tourCameraSortedList.Count ? this.tourCameraSortedList.Values[this.currentTourCamera] : null; } }

    public bool HasTourCamera(TourCameraController tourCameraController) { return this.tourCameraSortedList.ContainsValue(tourCameraController); }
    public bool HasTourCamera(int id) { return this.tourCameraSortedList.ContainsKey(id); }
    public void AddTourCamera(TourCameraController tourCameraController) {
        // SortedList.Add throws on a duplicate ID, which is why TourCameraController checks
        // HasTourCamera first.
        this.tourCameraSortedList.Add(tourCameraController.ID, tourCameraController);
        tourCameraController.ShotDoneEvent += this.HandleCameraShotDone;
    }

    public void OverrideTourCamera(TourCameraController tourCameraController) {
        // The old camera is unsubscribed so that only the registered camera advances the tour.
        this.tourCameraSortedList[tourCameraController.ID].ShotDoneEvent -= this.HandleCameraShotDone;
        this.tourCameraSortedList[tourCameraController.ID] = tourCameraController;
        tourCameraController.ShotDoneEvent += this.HandleCameraShotDone;
    }

    public void RemoveTourCamera(TourCameraController tourCameraController) {
        tourCameraController.ShotDoneEvent -= this.HandleCameraShotDone;
        // Removing a camera shifts the indexes of those after it, so currentTourCamera can then
        // refer to a different camera.
        this.tourCameraSortedList.Remove(tourCameraController.ID);
    }

    public bool CanStartTour { get { return tourCameraSortedList.Count > 0; } }

    public void StartTour()
    {
        // With no cameras registered, ProgressTour raises tourDoneEvent right away.
        this.currentTourCamera = 0;
        ProgressTour();
    }

    public bool InProgress { get { return this.CurrentCamera != null && this.CurrentCamera.ShotInProgress; } }

    public void CancelTour() {
        // CancelShot does not raise ShotDoneEvent, so the tour stops without advancing and without
        // tourDoneEvent.
        if (this.CurrentCamera != null)
            this.CurrentCamera.CancelShot();
    }

	private void ProgressTour() {
        if (this.currentTourCamera < this.tourCameraSortedList.Count) {
            TourCameraController controller = this.tourCameraSortedList.Values[this.currentTourCamera];
            controller.StartShot();
            EventHelper.RaiseEvent(this,this.tourProgressedEvent);
		} else {
			EventHelper.RaiseEvent(this,this.tourDoneEvent);
		}
	}

    private void HandleCameraShotDone(object sender, System.EventArgs e) {
        this.currentTourCamera++;
        // With three cameras, finishing index 2 moves to 3. With Loop that becomes 0; without
        // Loop, 3 equals Count, so the tour is done.
        if (Loop && currentTourCamera == this.tourCameraSortedList.Count)
            currentTourCamera = 0;
        ProgressTour();
    }
}
