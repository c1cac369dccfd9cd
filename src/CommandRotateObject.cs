/*
 * Latent command that rotates a transform's local Euler angles toward target angles at a given
 * speed, over multiple updates. Execute captures the start angles and derives a duration from the
 * largest per-axis change. Update advances time, eases each axis between start and target, and
 * raises doneEvent at the end. Stop snaps to the target and also raises doneEvent.
 */
using System;

using UnityEngine;

public class CommandRotateObject : ILatentCommand
{
    private readonly Transform rotatedObject;
    private readonly float degreesPerSecond;

    /// <summary>
    /// Counts down from rotationSeconds to 0; Update does nothing once it reaches 0.
    /// </summary>
    private float rotationSecondsLeft;
    private float rotationSeconds;
    private Vector3 startDegrees = Vector3.zero;

    public event ContextEventHandler<ILatentCommand> doneEvent;

    public bool IsExecuting { get; private set; }

    /// <summary>
    /// Can be changed while running; the new target moves the lerp endpoint but not the duration
    /// computed in Execute.
    /// </summary>
    public Vector3 RotatedDegrees { get; set; }

    public CommandRotateObject(Transform rotatedObject, Vector3 rotatedDegrees, float degreesPerSeconds)
    {
        if (rotatedObject == null)
            throw new ArgumentNullException("rotatedObject");
        // Zero or negative speed is rejected because the duration divides by it.
        if (degreesPerSeconds <= 0.0f)
            throw new ArgumentOutOfRangeException("rotationSeconds");

        this.rotatedObject = rotatedObject;
        this.RotatedDegrees = rotatedDegrees;
        this.degreesPerSecond = degreesPerSeconds;
    }

    public void Execute()
    {
        IsExecuting = true;
        startDegrees = rotatedObject.localEulerAngles;

        // Example: start (0, 0, 0), target (90, 30, 0) at 45 degrees per second gives a longest
        // change of 90 and a duration of 2 seconds, so all axes arrive together.
        float longestPathWithinAxis = Mathf.Max(new float[]
        {
            Mathf.Abs(RotatedDegrees.x - startDegrees.x),
            Mathf.Abs(RotatedDegrees.y - startDegrees.y),
            Mathf.Abs(RotatedDegrees.z - startDegrees.z)
        });

        // If no axis changes the duration is 0 and the command completes at once.
        rotationSeconds = longestPathWithinAxis / degreesPerSecond;
        rotationSecondsLeft = rotationSeconds;
        if (rotationSeconds <= 0)
            Stop();
    }

    public void Update()
    {
        if (rotationSecondsLeft > 0)
        {
            // Clamped at 0 so the final frame lands exactly on the target.
            rotationSecondsLeft = Mathf.Max(0, rotationSecondsLeft - Time.deltaTime);

            Vector3 startDegreesCopy = startDegrees;
            Vector3 rotatedDegreesCopy = RotatedDegrees;

            // Raw progress is elapsed over total: with 2 seconds total and 1.5 left it is 0.25,
            // then eased by SmoothInterpolate.
            float progress = SmoothInterpolate.interpolate((1.0f - rotationSecondsLeft / rotationSeconds));
            rotatedObject.localEulerAngles = new Vector3(
                    Mathf.Lerp(startDegreesCopy.x, rotatedDegreesCopy.x, progress),
                    Mathf.Lerp(startDegreesCopy.y, rotatedDegreesCopy.y, progress),
                    Mathf.Lerp(startDegreesCopy.z, rotatedDegreesCopy.z, progress)
                );

            // Completion is raised in the same Update that reaches the target.
            if (rotationSecondsLeft <= 0)
            {
                IsExecuting = false;
                EventHelper.RaiseEvent(this, doneEvent);
            }
        }
    }

    public void Stop()
    {
        // Stop can be called at any time and finishes the rotation instantly instead of cancelling
        // it in place.
        rotatedObject.localEulerAngles = RotatedDegrees;
        IsExecuting = false;
        EventHelper.RaiseEvent(this, doneEvent);
    }
}
