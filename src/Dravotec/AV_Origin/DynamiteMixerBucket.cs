/*
 * Models a bucket with four quarter-turn states around its local up axis and a target state.
 * Activate advances the state at once and starts a one-second eased rotation that OnUpdate moves
 * forward each frame. IsBusy stays true until that rotation ends. The activation event lets linked
 * cogwheels and the puzzle react.
 */
using System;

using UnityEngine;

namespace Dravotec.AV_Origin
{
public class DynamiteMixerBucket : BaseDynamiteMixerSelectable
{
    public enum DynamiteBucketState
    {
        Full,
        Quarter,
        Half,
        ThreeQuarter
    }

    const float _rotationDuration = 1f;

    readonly DynamiteBucketState _correctState;

    DynamiteBucketState _bucketState;

    bool _isRotating = false;
    Quaternion _fromRotation;
    Quaternion _toRotation;
    float _progress;

    public DynamiteMixerBucket(Transform bucketTransform, Material selectedMaterial, DynamiteBucketState startState, DynamiteBucketState correctState) :
        base(bucketTransform, selectedMaterial)
    {
        _correctState = correctState;
        SetState(startState);
    }

    void SetState(DynamiteBucketState state)
    {
        _bucketState = state;
        _transform.localRotation = GetRotationForState(state);
    }

    static Quaternion GetRotationForState(DynamiteBucketState state)
    {
        // Each state is a multiple of 90 degrees: Full is 0, Quarter 90, Half 180 and ThreeQuarter
        // 270.
        return Quaternion.AngleAxis(90 * (int)state, Vector3.up);
    }

    /// <summary>
    /// Overrides the base event, so subscribers added through this type, the base type or the
    /// interface are all raised by Activate.
    /// </summary>
    public override event EventHandler<object, EventArgs> OnBucketActivatedEvent;

    public override bool IsBusy
    {
        get { return _isRotating; }
    }

    public override bool IsCorrect
    {
        get { return _bucketState == _correctState; }
    }

    public override void Activate()
    {
        if (IsBusy)
        {
            return;
        }

        // rotate the bucket to the next state
        _bucketState = (DynamiteBucketState)(((int)_bucketState + 1) % 4);

        // animate a small rotation
        _isRotating = true;
        // The state changes before the animation ends, so IsCorrect already reports the new state.
        // The modulo wraps ThreeQuarter (3) back to Full (0).
        _fromRotation = _transform.localRotation;
        _toRotation = GetRotationForState(_bucketState);
        _progress = 0f;

        EventHelper.RaiseEvent(this, OnBucketActivatedEvent);
    }

    public override void OnUpdate()
    {
        if (_isRotating)
        {
            _progress += Time.deltaTime / _rotationDuration;
            // Unity's Slerp clamps its factor to 0..1. The rotation runs from the orientation
            // captured at activation.
            _transform.localRotation = Quaternion.Slerp(_fromRotation, _toRotation, SmoothInterpolate.interpolate(_progress));
            if (_progress >= 1f)
            {
                _isRotating = false;
            }
        }
    }
}
}
