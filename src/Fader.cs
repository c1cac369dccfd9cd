/*
 * Drives a timed full-screen fade whose opacity is exposed through Alpha. FadeOut and FadeIn set
 * direction and duration, optionally after a delay. OnUpdate, called once per frame, counts down
 * the delay, then the fade time, and raises doneFadingEvent at the end. FadeOutIn fades out over
 * half the time, then switches to a fade in that waits blackTime first, raising
 * fadeOutInHalfWayEvent at the switch.
 */
using UnityEngine;

public class Fader {
    public event System.EventHandler<System.EventArgs> doneFadingEvent;
    public event System.EventHandler<System.EventArgs> fadeOutInHalfWayEvent;

    private Texture2D fadeTexture;
    private bool fadingIn = true;
    private bool fadingOutIn = true;
    private float fadeTime;
    private float fadeTimeLeft;
    private float delayTimeLeft;
    private float blackTime;

    private Color fadeColor = Color.black;

    public Color FadeColor {
        get { return this.fadeColor; }
        set { this.fadeColor = value; }
    }

    private Texture2D FadeTexture {
        get {
            if (this.fadeTexture == null) {
                this.fadeTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);
            }

            return this.fadeTexture;
        }
    }

    public float Alpha {
        get {
            // During a delay the raw value is 1, so a fade in reads fully covered and a fade out
            // fully clear; fading out over 2 s with 0.5 s left gives 0.25, so Alpha is 0.75.
            var alpha = this.delayTimeLeft > 0f ? 1f : this.fadeTimeLeft / this.fadeTime;
            return this.fadingIn ? alpha : 1f - alpha;
        }
    }

    public bool IsFading {
        get { return this.fadeTimeLeft > 0.0f; }
    }

    public bool IsFadingOrGoingToFade {
        get { return this.IsFading || delayTimeLeft > 0f; }
    }

    public void FadeOut(float fadeTime) {
        this.FadeOut(fadeTime, 0f);
    }

    public void FadeOut(float fadeTime, float delay) {
        this.fadingIn = false;
        this.fadingOutIn = false;
        this.fadeTime = fadeTime;
        this.delayTimeLeft = delay;
        // With a delay, the countdown is started by OnUpdate once the delay runs out.
        if (delay <= 0f)
            this.fadeTimeLeft = fadeTime;
    }

    public void FadeIn(float fadeTime) {
        this.FadeIn(fadeTime, 0f);
    }

    public void FadeIn(float fadeTime, float delay) {
        this.fadingIn = true;
        this.fadingOutIn = false;
        this.fadeTime = fadeTime;
        this.delayTimeLeft = delay;
        if (delay <= 0f)
            this.fadeTimeLeft = fadeTime;
    }

    public void FadeOutIn(float fadeTime) {
        this.FadeOutIn(fadeTime, 0f, 0f);
    }

    public void FadeOutIn(float fadeTime, float blackTime) {
        this.FadeOutIn(fadeTime, blackTime, 0f);
    }

    public void FadeOutIn(float fadeTime, float blackTime, float delay) {
        this.blackTime = blackTime;
        // Each half uses half the time: FadeOutIn(2, 1) fades out for 1 s, holds covered for 1 s,
        // then fades in for 1 s.
        this.FadeOut(fadeTime * 0.5f, delay);
        // Set after FadeOut, which clears it.
        this.fadingOutIn = true;
    }

    public void Stop() {
        // A near-zero fade in: the next OnUpdate finishes it, raising doneFadingEvent and leaving
        // Alpha at 0.
        this.FadeIn(0.000000000000001f);
    }

    public void OnUpdate() {
        if (this.delayTimeLeft > 0f) {
            this.delayTimeLeft -= Time.deltaTime;

            // The fade starts, and is stepped, on the same frame the delay runs out.
            if (this.delayTimeLeft < 0f) {
                this.delayTimeLeft = 0f;
                this.fadeTimeLeft = this.fadeTime;
            }
        }

        if (this.IsFading) {

            this.fadeTimeLeft = Mathf.Max(0f, this.fadeTimeLeft - Time.deltaTime);

            if (this.fadeTimeLeft <= 0.0f) {
                // The end of the fade-out half starts the fade-in half, delayed by blackTime.
                if (this.fadingOutIn && !this.fadingIn) {
                    this.FadeIn(this.fadeTime, this.blackTime);
                    this.fadingOutIn = true;
                    EventHelper.RaiseEvent(this, fadeOutInHalfWayEvent);
                }
                else {
                    EventHelper.RaiseEvent(this, doneFadingEvent);
                }
            }
        }
    }
}
