using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays its cameras in ascending ID order, one shot after another, looping to the first when Loop
/// is set.
/// </summary>
public class TourController : MonoBehaviour {
    public ContextEventHandler<TourController> tourDoneEvent;
    public ContextEventHandler<TourController> tourProgressedEvent;
    public bool Loop = true;

    private SortedList<int, TourCameraController> tourCameraSortedList = new SortedList<int, TourCameraController>();
    private int currentTourCamera;

    /// <summary>
    /// currentTourCamera is an index into the sorted list, not a camera ID, though TryGetValue
    /// looks it up as a key.
    /// </summary>
    public TourCameraController CurrentCamera { get { TourCameraController cam; this.tourCameraSortedList.TryGetValue(this.currentTourCamera, out cam); return cam; } }

    public bool HasTourCamera(TourCameraController tourCameraController) { return this.tourCameraSortedList.ContainsValue(tourCameraController); }
    public bool HasTourCamera(int id) { return this.tourCameraSortedList.ContainsKey(id); }
    public void AddTourCamera(TourCameraController tourCameraController) {
        // SortedList.Add throws if the ID is already present.
        this.tourCameraSortedList.Add(tourCameraController.ID, tourCameraController);
        tourCameraController.ShotDoneEvent += this.HandleCameraShotDone;
    }

    public void OverrideTourCamera(TourCameraController tourCameraController) {
        this.tourCameraSortedList[tourCameraController.ID].ShotDoneEvent -= this.HandleCameraShotDone;
        this.tourCameraSortedList[tourCameraController.ID] = tourCameraController;
        tourCameraController.ShotDoneEvent += this.HandleCameraShotDone;
    }

    public void RemoveTourCamera(TourCameraController tourCameraController) {
        tourCameraController.ShotDoneEvent -= this.HandleCameraShotDone;
        this.tourCameraSortedList.Remove(tourCameraController.ID);
    }

    public bool CanStartTour { get { return tourCameraSortedList.Count > 0; } }

    public void StartTour()
    {
        this.currentTourCamera = 0;
        ProgressTour();
    }

    /// <summary>
    /// Assumes the index is in range; after a non-looping tour ends it equals Count and this
    /// throws.
    /// </summary>
    public bool InProgress { get { return this.CanStartTour && this.tourCameraSortedList.Values[this.currentTourCamera].ShotInProgress; } }

    public void CancelTour() {
        this.tourCameraSortedList.Values[this.currentTourCamera].CancelShot();
    }

	private void ProgressTour() {
        if (this.currentTourCamera < this.tourCameraSortedList.Count) {
            TourCameraController controller = this.tourCameraSortedList.Values[this.currentTourCamera];
            controller.StartShot();
            EventHelper.RaiseEvent(this,this.tourProgressedEvent);
		} else {
			// Only reached when Loop is false and the last shot has finished.
			EventHelper.RaiseEvent(this,this.tourDoneEvent);
		}
	}

    private void HandleCameraShotDone(object sender, System.EventArgs e) {
        this.currentTourCamera++;
        if (Loop && currentTourCamera == this.tourCameraSortedList.Count)
            currentTourCamera = 0;
        ProgressTour();
    }
}
