using UnityEngine;
using System;

/// <summary>
/// Class to help pinching with two finger input
/// </summary>
public class PinchHelper
{
    #region Events
    public event EventHandler<EventArgs> raiseMultiTouchActivated;
    public event EventHandler<EventArgs> raiseMultiTouchDeactivated;
    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public PinchHelper()
    {
        IsPinching = false;
        PinchingEnabled = true;
    }

    /// <summary>
    /// Gets or sets whether or not pinching should be activated
    /// </summary>
    public bool PinchingEnabled { get; set; }

    /// <summary>
    /// Gets whether or not multi touch is supported or enabled if it is supported
    /// </summary>
    public bool MultiTouchEnabled
    {
        get { return Input.multiTouchEnabled; }
    }

    /// <summary>
    /// Gets whether or not the pinching is currently happening
    /// </summary>
    public bool IsPinching { get; private set; }

    /// <summary>
    /// Gets the last sampled pinch delta (if pinch is taking place)
    /// </summary>
    public Vector2 CachedPinchDelta { get; private set; }

    /// <summary>
    /// Gets the last sampled pinch distance (if pinch is taking place)
    /// </summary>
    public float CachedPinchDistance { get; private set; }

    /// <summary>
    /// Gets the last sampled pinch distance change (if pinch is taking place)
    /// </summary>
    public float CachedPinchDistanceChange { get; private set; }

    /// <summary>
    /// Updates the pinch state, should be called once every frame.
    /// </summary>
    /// <returns>Returns whether or not the pinch system is active</returns>
    public bool Update()
    {
        // First make sure we are allowed to be active
        if (PinchingEnabled == false || MultiTouchEnabled == false)
        {
            // If we are deactivated suddenly and we are pinching, stop pinching
            if (IsPinching)
            {
                StopPinching();
            }
        }
        else
        {
            // Read before CalculatePinching overwrites it, so the change is measured against the
            // previous frame.
            float previousPinchDistance = CachedPinchDistance;
            bool wasActive = IsPinching;
            CalculatePinching();

            // If we were active before this update and we are still active, store the change in pinching distance
            if (wasActive && IsPinching)
            {
                CachedPinchDistanceChange = CachedPinchDistance - previousPinchDistance;
            }
            else
            {
                // The frame a pinch starts or ends reports zero change rather than a jump from or
                // to zero distance.
                CachedPinchDistanceChange = 0.0f;
            }
        }

        return IsPinching;
    }

    /// <summary>
    /// Protected memeber that keeps track of the positions of the touches during a ongoing pinch
    /// </summary>
    protected Touch[] pinchTouches = new Touch[2];

    /// <summary>
    /// Calculates whether or not the user is pinching and updates all values related to pinching
    /// </summary>
    protected void CalculatePinching()
    {
        // Only start pinching when there are two touches active
        if (Input.touchCount >= 2 && IsPinching == false)
        {
            // Takes the first two touches in Input.touches order as the pinch pair.
            StartPinching();
        }

        if (IsPinching)
        {
            int touchCount = Input.touchCount;
            int counter = 0;

            // Matches by fingerId because touch indices can shift between frames as fingers are
            // added or lifted.
            for (int i = 0; i < touchCount && counter < 2; ++i)
            {
                // When a touch joins the pinch as the first or second touch them reassing it to the variables
                if (Input.touches[i].fingerId == pinchTouches[0].fingerId)
                {
                    ++counter;
                    pinchTouches[0] = Input.touches[i];
                }
                else if (Input.touches[i].fingerId == pinchTouches[1].fingerId)
                {
                    ++counter;
                    pinchTouches[1] = Input.touches[i];
                }
            }

            // We have to have two active touches
            if (counter == 2)
            {
                CachedPinchDelta = pinchTouches[0].position - pinchTouches[1].position;
                CachedPinchDistance = CachedPinchDelta.magnitude;
            }
            // When we no longer have two active pinch touches, then stop pinching
            else
            {
                StopPinching();
            }
        }
    }

    /// <summary>
    /// Starts the pinching
    /// </summary>
    protected void StartPinching()
    {
        // Initialize pinch touch references
        pinchTouches[0] = Input.touches[0];
        pinchTouches[1] = Input.touches[1];

        IsPinching = true;
        CachedPinchDelta = pinchTouches[0].position - pinchTouches[1].position;
        CachedPinchDistance = CachedPinchDelta.magnitude;
        CachedPinchDistanceChange = 0.0f;

        // The activated event is raised after the cached values are set, so handlers can read
        // them.
        OnRaiseMultiTouchActivated(new EventArgs());
    }

    /// <summary>
    /// Stops the pinching
    /// </summary>
    protected void StopPinching()
    {
        IsPinching = false;
        CachedPinchDelta = new Vector2(0.0f, 0.0f);
        CachedPinchDistance = 0.0f;
        CachedPinchDistanceChange = 0.0f;

        // Values are cleared before raising the event, so handlers see zeros.
        OnRaiseMultiTouchDeactivated(new EventArgs());
    }

    #region Event Raising Methods

    protected virtual void OnRaiseMultiTouchActivated(EventArgs e)
    {
        // Copies the delegate so an unsubscribe on another thread between the check and the call
        // cannot leave it null.
        EventHandler<EventArgs> handler = raiseMultiTouchActivated;

        if (handler != null)
        {
            handler(this, e);
        }
    }

    protected virtual void OnRaiseMultiTouchDeactivated(EventArgs e)
    {
        EventHandler<EventArgs> handler = raiseMultiTouchDeactivated;

        if (handler != null)
        {
            handler(this, e);
        }
    }
    #endregion
}
