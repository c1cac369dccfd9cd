using UnityEngine;

//! Static class that helps indicator behaviour and rendering.
public static class Indicator
{
    //! Size fraction for the indicator.
    private const float indicatorSizeFraction = .1f;

    //! Size fraction for the indicator icon.
    private const float iconSizeFraction = .5f;

    //! @return True, if the indicator with given size is inside the viewable screen
    public static bool IsInScreen(Vector3 screenPosition, Rect safeArea)
    {
        // With no size given, the indicator size is 10 percent of the screen height, for example
        // 108 pixels on a 1080 pixel high screen.
        return IsInScreen(screenPosition, safeArea, Screen.height * indicatorSizeFraction);
    }

    //! @return True, if the indicator with given size is inside the viewable screen
    public static bool IsInScreen(Vector3 screenPosition, Rect safeArea, float size)
    {
        // The rect is centred on the position, and y is flipped from screen space to GUI space.
        Rect indicatorRect = new Rect(screenPosition.x - 0.5f * size, Screen.height - screenPosition.y - 0.5f * size, size, size);
        // z must be positive, meaning the point is in front of the camera; a point behind it
        // counts as off screen even when x and y fall inside.
        return (indicatorRect.x >= safeArea.x && indicatorRect.xMax <= safeArea.xMax
             && indicatorRect.y >= safeArea.y && indicatorRect.yMax <= safeArea.yMax
             && screenPosition.z > 0);
    }

    public static void Draw( Vector3 screenPosition,
                             Vector2 screenUnitVector, 
                             Texture2D icon, 
                             Texture2D background, 
                             Texture2D outOfScreenBackground, 
                             float outOfScreenBackgroundAngleOffset,
                             Rect safeArea )
    {
        Draw(screenPosition, 
            screenUnitVector,
            icon, 
            background, 
            outOfScreenBackground, 
            outOfScreenBackgroundAngleOffset,
            safeArea, 
            Screen.height * indicatorSizeFraction, 
            Screen.height * indicatorSizeFraction * iconSizeFraction);
    }

    public static void Draw( Vector3 screenPosition,
                             Vector2 screenUnitVector, 
                             Texture2D icon, 
                             Texture2D background, 
                             Texture2D outOfScreenBackground, 
                             float outOfScreenBackgroundAngleOffset,
                             Rect safeArea, 
                             float size, 
                             float iconSize)
    {
        // An off-screen target uses the outOfScreenBackground texture, rotated to point toward the
        // target.
        bool isInScreen = IsInScreen(screenPosition, safeArea, size);

        Texture2D indicatorBackgroundTexture = (isInScreen ? background : outOfScreenBackground);
        
        // Draw indicator background
        Rect indicatorRect = GetRect(screenPosition, screenUnitVector, safeArea, size);

        // BUGFIX: RotateAroundPivot alters GUI matrix, so make sure to save it
        Matrix4x4 previousMatrix = GUI.matrix;

        // The rotation uses the angle of the reversed direction vector plus the offset, so the
        // offset lines the background art up with that direction.
        GUIUtility.RotateAroundPivot(GetPointAtAngle(outOfScreenBackgroundAngleOffset, screenUnitVector), indicatorRect.center);

        GUI.DrawTexture(indicatorRect, indicatorBackgroundTexture);

        // Restored right after the background so the icon is drawn upright.
        GUI.matrix = previousMatrix;

        // Draw indicator icon
        indicatorRect.Set(
            indicatorRect.center.x - 0.5f * iconSize,
            indicatorRect.center.y - 0.5f * iconSize,
            iconSize,
            iconSize
        );

        // The icon keeps the centre of the background rect, which may have been clamped to the
        // edge of the safe area.
        GUI.DrawTexture(indicatorRect, icon);
    }

    //! @return The GUI rect of the indicator for the given position and viewport.
    public static Rect GetRect(Vector3 screenPosition, Vector2 screenUnitVector, Rect safeArea)
    {
        // Uses the same default size as IsInScreen so hit tests and drawing agree.
        return GetRect(screenPosition, screenUnitVector, safeArea, Screen.height * indicatorSizeFraction);
    }

    //! @return The GUI rect of the indicator for the given position and viewport.
    public static Rect GetRect(Vector3 screenPosition, Vector2 screenUnitVector, Rect safeArea, float size)
    {
        // Adjust indicator position and size
        Rect indicatorRect = new Rect(screenPosition.x - 0.5f * size, Screen.height - screenPosition.y - 0.5f * size, size, size);
        
        // Calculate an edge point if the tracked object is outside the viewport
        bool isInScreen = IsInScreen( screenPosition, safeArea, size );

        // if not in screen bounds, we need to clamp the indicator to the edges
        if (!isInScreen)
        {
            // The edge point is in screen space, so y is flipped again when the rect is built.
            Vector2 indicatorCenter = MathUtility.UnitCircleVectorToScreenEdge(screenUnitVector, safeArea);
            indicatorRect.Set( indicatorCenter.x - 0.5f * size, Screen.height - indicatorCenter.y - 0.5f * size, size, size);

            // Clamp indicator position to be at edge of the safe area
            if(indicatorRect.x < safeArea.x)
            {
                indicatorRect.x = safeArea.x;
            }
            else if(indicatorRect.xMax > safeArea.xMax)
            {
                // Clamping keeps the whole square inside the safe area; a safe area smaller than
                // size cannot be satisfied on both sides.
                indicatorRect.x = safeArea.xMax - size;
            }

            // Clamp indicator position to be at the edge of the safe area
            if(indicatorRect.y < safeArea.y)
            {
                indicatorRect.y = safeArea.y;
            }
            else if(indicatorRect.yMax > safeArea.yMax)
            {
                indicatorRect.y = safeArea.yMax - size;
            }
        }

        return indicatorRect;
    }

    /// <summary>
    /// Gets the point at an angle to a screenUnitVector.
    /// </summary>
    /// <returns>The point at an angle to a screenUnitVector.</returns>
    public static float GetPointAtAngle(float outOfScreenBackgroundAngleOffset, Vector2 screenUnitVector)
    {
        // Returns degrees, despite the name; the result is an angle, not a point.
        return outOfScreenBackgroundAngleOffset + MathUtility.Vector2ToAngle(-screenUnitVector) * Mathf.Rad2Deg;
    }
}
