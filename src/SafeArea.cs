/*
 * Returns the screen rect to lay UI in. When VR is on, it is inset by 30% of the width on each
 * side and 15% of the height top and bottom: 1920×1080 gives x 576, y 162, 768×756.
 */
using UnityEngine;

public static class SafeArea
{
    private const float ovrVerticalMarginFraction = 0.15f;
    private const float ovrHorizontalMarginFraction = 0.3f;

    public static Rect GetSafeArea(bool vrEnabled)
    {
        if(vrEnabled)
        {
            float minX = Screen.width * ovrHorizontalMarginFraction;
            float minY = Screen.height * ovrVerticalMarginFraction;

            return new Rect(minX, minY, Screen.width - 2 * minX, Screen.height - 2 * minY);
        }
        else
        {
            return new Rect(0, 0, Screen.width, Screen.height);
        }
    }
}
