/*
 * Produces a floating offset and a periodic spin that can be applied to many targets. The
 * constructor picks a random phase, amplitude and frequency. Update must run once per frame before
 * the Apply methods: it recomputes the sine offset and decides whether this frame adds a rotation
 * step. The Apply methods then write the offset onto a target's origin and, on step frames, add
 * the spin.
 */
using System;
using UnityEngine;

public class FloatAnimationController
{
	private readonly Vector3 phase;
	private readonly float amplitude;
	private readonly float frequency;
	private readonly float rotationDegreesPerSecond;
	private readonly float rotationsPerSecond;
	private readonly float secondsPerUpdate;

	private Vector3 positionOffset = Vector3.zero;
	private Vector3 rotationAngles = Vector3.zero;
	private float timeSinceRotation;
	private bool shouldRotate;


	public FloatAnimationController( float minAmplitude = 0.5f, float maxAmplitude = 1f, float minFrequency = 0.2f, float maxFrequency = 0.3f, float rotationDegreesPerSecond = 5, float rotationsPerSecond = 5, float timerOffset = 0f )
	{
		phase = UnityEngine.Random.insideUnitSphere;
		amplitude = UnityEngine.Random.Range( minAmplitude, maxAmplitude );
		frequency = UnityEngine.Random.Range( minFrequency, maxFrequency );

		this.rotationDegreesPerSecond = rotationDegreesPerSecond;
		this.rotationsPerSecond = rotationsPerSecond;

		// rotationsPerSecond is the number of rotation steps per second: at 5, a step is due every
		// 0.2 s.
		secondsPerUpdate = 1 / rotationsPerSecond;
		timeSinceRotation = timerOffset;
	}


	public void Update()
	{
		timeSinceRotation += UnityEngine.Time.deltaTime;

		// Each axis is a sine of the shared clock with its own phase; phase components lie in
		// -1..1, so the shift is up to half a cycle either way.
		positionOffset.x = amplitude * Mathf.Sin( Time.time * frequency + phase.x * Mathf.PI );
		positionOffset.y = amplitude * Mathf.Sin( Time.time * frequency + phase.y * Mathf.PI );
		positionOffset.z = amplitude * Mathf.Sin( Time.time * frequency + phase.z * Mathf.PI );

		// update the rotational value, but do not touch the object itself
		if ( rotationsPerSecond != 0 && rotationDegreesPerSecond != 0 && timeSinceRotation >= secondsPerUpdate )
		{
			timeSinceRotation -= secondsPerUpdate;
			shouldRotate = true;
			// Each step turns by degrees per second divided by steps per second, e.g. 5 / 5 = 1
			// degree, so the overall rate matches rotationDegreesPerSecond.
			rotationAngles.z = rotationDegreesPerSecond / rotationsPerSecond;
		}
		else
		{
			shouldRotate = false;
		}
	}

    public void ApplyTransform( IFloatAnimationTarget animationTarget )
    {
        Transform transform = animationTarget.Transform;
        Vector3 originPosition = animationTarget.OriginPosition;

        transform.localPosition = originPosition + positionOffset;

        if ( shouldRotate )
        {
            Quaternion quaternion = transform.rotation;
            quaternion.eulerAngles += rotationAngles;
            transform.rotation = quaternion;
        }
    }

    public void ApplyTransformWithLookat( IFloatAnimationTarget animationTarget, Vector3 lookAtPosition )
    {
        Transform transform = animationTarget.Transform;
        Vector3 originPosition = animationTarget.OriginPosition;

        transform.localPosition = originPosition + positionOffset;

        if ( shouldRotate )
        {
            Quaternion quaternion = Quaternion.LookRotation( lookAtPosition - transform.position );
            quaternion.eulerAngles += rotationAngles;
            transform.rotation = quaternion;
        }
    }
}
