/*
 * Turns a cog wheel by a fixed angle about its local z axis each time its bucket is activated,
 * easing the turn over one second. The constructor subscribes to the bucket's event, and Dispose
 * removes that subscription. OnUpdate must be called each frame to advance the turn.
 */
using System;

using UnityEngine;

namespace Dravotec.AV_Origin
{
public class DynamiteMixerCogWheel : IDisposable
{
    const float _rotationTime = 1f;

    readonly Transform _transform;
    readonly float _angle;
    readonly DynamiteMixerBucket _bucket;


    /// <summary>
    /// Positive infinity marks the wheel as idle, and each activation resets it to 0.
    /// </summary>
    float _progress = float.PositiveInfinity;

    public DynamiteMixerCogWheel(Transform transform, float angle, DynamiteMixerBucket bucket)
    {
        if (transform == null) throw new ArgumentNullException("transform");
        if (bucket == null) throw new ArgumentNullException("bucket");

        _transform = transform;
        _angle = angle;
        _bucket = bucket;

        _bucket.OnBucketActivatedEvent += HandleBucketActivatedEvent;
    }

    public void Dispose()
    {
        _bucket.OnBucketActivatedEvent -= HandleBucketActivatedEvent;
    }

    public void OnUpdate()
    {
        if (_progress < 1f)
        {
            float newProgress = Mathf.Clamp01(_progress + Time.deltaTime / _rotationTime);
            // Only the change in the eased curve since the last frame is added. The turn therefore
            // builds on the current angle, and a new activation mid-turn starts another full turn
            // from wherever the wheel is.
            float deltaProgress = SmoothInterpolate.interpolate(newProgress) - SmoothInterpolate.interpolate(_progress);
            _transform.localEulerAngles = _transform.localEulerAngles + new Vector3(0, 0, _angle) * deltaProgress;

            if (newProgress > 0.9999f)
            {
                _progress = float.PositiveInfinity;
            }
            else
            {
                _progress = newProgress;
            }
        }
    }

    void HandleBucketActivatedEvent(object sender, EventArgs e)
    {
        _progress = 0f;
    }
}
}
