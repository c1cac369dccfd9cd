/*
 * Draws a tiled immediate-mode progress bar. Each Draw call reads the target fraction from a
 * delegate, moves the shown fraction toward it, and draws a tinted background plus a fill whose
 * width matches the fraction. Because Draw uses GUI calls, it belongs in OnGUI.
 */
using System;
using UnityEngine;

public class ProgressBar
{
    const float progressTilingAnimationSpeed = 10.0f;

    public ProgressBar(Texture2D backgroundImage, Texture2D foregroundImage, Color inProgressColor, Color progressCompleteColor, Func<float> progressFractionDelegate, float progressIncrementSpeed = -1.0f)
    {
        this.backgroundImage = backgroundImage;
        this.foregroundImage = foregroundImage;
        this.inProgressColor = inProgressColor;
        this.progressCompleteColor = progressCompleteColor;
        this.progressFractionDelegate = progressFractionDelegate;
        this.progressIncrementSpeed = progressIncrementSpeed;
    }

    public void Draw(Rect area)
    {
        float progressFraction = progressFractionDelegate();
        float completeFraction = progressFraction >= currentProgressFraction ? 1.0f : -1.0f;
        // A speed of zero or less jumps straight to the target. Otherwise the shown fraction moves
        // at most speed × deltaTime per call: from 0.2 toward 0.8 at speed 0.5 with deltaTime 0.1,
        // it reaches 0.25.
        currentProgressFraction = progressIncrementSpeed <= 0.0f ? 
            progressFraction : 
            currentProgressFraction + completeFraction *
                Mathf.Min(Mathf.Abs(progressFraction - currentProgressFraction), progressIncrementSpeed * Time.deltaTime);

        Rect progressFillArea = new Rect(area.x, area.y, currentProgressFraction * area.width, area.height);
        Color oldColor = GUI.color;
        // The complete color applies only once the shown fraction reaches 1.
        GUI.color = currentProgressFraction < 1.0f ? inProgressColor : progressCompleteColor;

        // Repeat wrapping lets UVs beyond 0–1 tile. The x offset shifts by 10 UV units per full
        // bar, so the pattern slides as progress changes.
        backgroundImage.wrapMode = TextureWrapMode.Repeat;
        GUI.DrawTextureWithTexCoords(area, backgroundImage,
            new Rect(-currentProgressFraction * progressTilingAnimationSpeed, 0.0f, area.width / backgroundImage.width, area.height / backgroundImage.height));

        foregroundImage.wrapMode = TextureWrapMode.Repeat;
        // Scales the UVs to the fill rect's own width, so the tiles keep their native size and
        // stay aligned with the background.
        GUI.DrawTextureWithTexCoords(progressFillArea, foregroundImage,
            new Rect(-currentProgressFraction * progressTilingAnimationSpeed, 0.0f, progressFillArea.width / foregroundImage.width, area.height / foregroundImage.height));

        // Restored so later GUI drawing is not tinted.
        GUI.color = oldColor;
    }

    private Texture2D backgroundImage, foregroundImage;
    private Color inProgressColor, progressCompleteColor;
    private float progressIncrementSpeed = 0.5f;

    private float currentProgressFraction;
    private Func<float> progressFractionDelegate;
}
