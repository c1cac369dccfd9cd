/*
 * Wraps an Indicator draw with a one-second fade whenever its visibility flag flips. Setting
 * ShouldDraw to a new value restarts the fade timer, and Update counts it down by frame time. Draw
 * sets the GUI alpha from the remaining time before calling Indicator.Draw, then restores the
 * previous GUI color.
 */
using UnityEngine;

public class FadingIndicator {
    private const float fadeTime = 1.0f;
    private bool shouldDraw = false;
    private float fadeTimeLeft = 0f;
    private float outOfScreenBackgroundAngleOffset;

    private Texture2D background;
    private Texture2D outOfScreenBackground;

    public bool ShouldDraw {
        get { return this.shouldDraw; }
        set {
            // Assigning the current value again does not restart the fade.
            if (this.shouldDraw != value) {
                this.fadeTimeLeft = fadeTime;
            }
            this.shouldDraw = value;
        }
    }

    public bool IsFading {
        get { return this.fadeTimeLeft > 0f; }
    }

    public Vector2    ScreenUnitVector { get; set; }
    public Vector3    ScreenPosition   { get; set; }
    public Texture2D  Icon             { get; set; }

    public FadingIndicator(Texture2D icon, Texture2D background, Texture2D outOfScreenBackground, float outOfScreenBackgroundAngleOffset) {
        this.Icon = icon;
        this.background = background;
        this.outOfScreenBackground = outOfScreenBackground;
        this.outOfScreenBackgroundAngleOffset = outOfScreenBackgroundAngleOffset;
    }

    public void Update() {
        this.fadeTimeLeft = Mathf.Max(0f, this.fadeTimeLeft - Time.deltaTime);
    }

    public void Draw(Rect safeArea) {
        var tmpGuiColor = GUI.color;

        float percentageFadeTimeLeft = this.fadeTimeLeft/fadeTime;
        // Alpha rises while showing and falls while hiding: with 0.25 s left of 1 s it is 0.75
        // when showing and 0.25 when hiding. The incoming GUI alpha is replaced.
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, (this.shouldDraw)? 1f - percentageFadeTimeLeft : percentageFadeTimeLeft);
        Indicator.Draw(this.ScreenPosition, this.ScreenUnitVector, this.Icon, this.background, this.outOfScreenBackground, this.outOfScreenBackgroundAngleOffset, safeArea);

        GUI.color = tmpGuiColor;
    }
}
