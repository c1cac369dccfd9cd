/*
 * A lever that, when activated, fires the particle animator trigger, swings to a curve-driven
 * angle over two seconds, and waits six more seconds. It then raises OnValidateSolutionEvent. The
 * state goes from Idle to AnimLever to WaitDelay and back to Idle. IsBusy is true for that whole
 * eight-second span, which is how the puzzle blocks navigation and re-activation.
 */
using System;

using UnityEngine;

namespace Dravotec.AV_Origin
{
public class DynamiteMixerSolutionChecker : BaseDynamiteMixerSelectable
{
    public event EventHandler<object, EventArgs> OnValidateSolutionEvent;

    enum SolutionCheckerState
    {
        Idle,
        AnimLever,
        WaitDelay
    }

    const float _leverAnimDuration = 2f;
    const float _waitDuration = 6f;

    readonly AnimationCurve _leverAnimCurve;
    readonly Animator _particlesAnimator;

    SolutionCheckerState _state = SolutionCheckerState.Idle;
    float _progress;

    public DynamiteMixerSolutionChecker(Transform transform, Material selectedMaterial, AnimationCurve leverAnimCurve, Animator particlesAnimator) :
        base(transform, selectedMaterial)
    {
        if (leverAnimCurve == null) throw new ArgumentNullException("leverAnimCurve");
        if (particlesAnimator == null) throw new ArgumentNullException("particlesAnimator");

        _leverAnimCurve = leverAnimCurve;
        _particlesAnimator = particlesAnimator;
    }

    public override bool IsBusy
    {
        get { return _state != SolutionCheckerState.Idle; }
    }

    public override bool IsCorrect
    {
        // Always true, so the lever never fails the all-correct check that runs over every
        // selectable.
        get { return true; }
    }

    /// <summary>
    /// Does not check IsBusy itself; the puzzle only calls it when the lever is not busy.
    /// </summary>
    public override void Activate()
    {
        // start animation
        _state = SolutionCheckerState.AnimLever;
        _progress = 0f;
        _particlesAnimator.SetTrigger("PlayAnim");
    }

    public override void OnUpdate()
    {
        switch (_state)
        {
            case SolutionCheckerState.AnimLever:
                _progress = Mathf.Clamp01(_progress + Time.deltaTime / _leverAnimDuration);
                // The curve output is clamped to 0..1, so the z angle stays between 0 and 20
                // degrees. The angle is set outright each frame, not added.
                _transform.localEulerAngles = new Vector3(0, 0, 20) * Mathf.Clamp01(_leverAnimCurve.Evaluate(_progress));
                // Clamp01 makes progress reach exactly 1, so this threshold is always met on the
                // final frame.
                if (_progress >= 0.9999f)
                {
                    _state = SolutionCheckerState.WaitDelay;
                    _progress = 0f;
                }

                break;

            case SolutionCheckerState.WaitDelay:
                _progress = Mathf.Clamp01(_progress + Time.deltaTime / _waitDuration);
                if (_progress >= 0.9999f)
                {
                    _state = SolutionCheckerState.Idle;
                    // The state returns to Idle before the event is raised, so handlers already
                    // see the lever as not busy.
                    EventHelper.RaiseEvent(this, OnValidateSolutionEvent, EventArgs.Empty);
                }

                break;
        }
    }
}
}
