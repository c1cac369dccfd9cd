using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animates a uGUI.Image by looping or iterating through sprites.
/// </summary>
[RequireComponent(typeof(Image))]
public class AnimatedImage : MonoBehaviour
{
    [SerializeField]
    private float _framesPerSecond = 5;

    [SerializeField]
    private bool _playByDefault = true;

    [SerializeField]
    private bool _loopAnimation = true;

    [SerializeField]
    private Sprite[] _spriteFrames;

    [SerializeField]
    private bool _useUnscaledTime;

    private Image _image;
    private int _frameIndex;
    private float _timeSinceLastFrame;
    
    #region EVENTS
    /// <summary>
    /// Event that is fired when an animation is finished playing.
    /// </summary>
    public event EventHandler<EventArgs> OnAnimationFinishedEvent;
    #endregion

    #region PROPERTIES
    public float TimePerFrame
    {
        // A frame rate of zero gives infinity here, so the animation never advances.
        get { return 1.0f / _framesPerSecond; }
    }

    public bool IsPlaying
    {
        get;
        private set;
    }

    public bool LoopAnimation
    {
        get { return _loopAnimation; }
        set { _loopAnimation = value; }
    }
    #endregion

    void Awake ()
    {
        _image = GetComponent<Image>();
        // The first frame is shown at Awake even when the animation does not play by default.
        SetSprite();

        IsPlaying = _playByDefault;
    }

    void Update ()
    {
        if(_spriteFrames == null || _spriteFrames.Length == 0)
        {
            return;
        }

        if(IsPlaying)
        {
            _timeSinceLastFrame += ( _useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
            // Only one frame is advanced per Update, so a frame time shorter than the frame
            // duration cannot skip frames and the animation runs slow.
            if(_timeSinceLastFrame > TimePerFrame)
            {
                _timeSinceLastFrame -= TimePerFrame;
                _frameIndex += 1;
                
                if(_frameIndex >= _spriteFrames.Length)
                {
                    // restart
                    _frameIndex = 0;
                    
                    // if no loop, stop playing it
                    if(!_loopAnimation)
                    {
                        IsPlaying = false;
                        EventHelper.RaiseEvent<EventArgs>(this, OnAnimationFinishedEvent, EventArgs.Empty);
                    }
                }
                
                SetSprite();
            }
        }
    }

    private void SetSprite()
    {
        if(_spriteFrames == null || _spriteFrames.Length == 0)
        {
            return;
        }
        _image.sprite = _spriteFrames[_frameIndex];
    }

    /// <summary>
    /// Plays the animation from the start (first frame) regardless of if it is playing currently or not.
    /// </summary>
    public void Play()
    {
        _timeSinceLastFrame = 0;
        _frameIndex = 0;
        SetSprite();

        IsPlaying = true;
    }

    /// <summary>
    /// Stops the current animation. The animated image will stay on the spriteFrame it was stopped at.
    /// </summary>
    public void StopPlaying()
    {
        IsPlaying = false;
    }
}
