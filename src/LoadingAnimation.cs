using UnityEngine;

/// <summary>
/// Rotates a texture, allows toggling display, resetting and rotating speed of the rotation animation.
/// </summary>
public class LoadingAnimation : MonoBehaviour
{
    /// The texture to rotate.
    public Texture2D loadingTexture;
    
    /// Boolean indicating whether we want to draw the current loading percentage in the center or not
    public bool drawPercentageInCenter;

    /// Style to use when drawing the percentage
    public string percentageStyle;

    //! The GUIStyle to use for the GUI drawing.
    private GUIStyle iconStyle;

    /// The percentage currently animated
    private int percentage = 0;

    /// The current angle of rotation, in degrees.
    private float currentRotation = 0;

    /// The current time.
    private float curTime;
    
    /// <summary>
    /// The rect from the last Repaint; the rotation pivot and percentage label trail the layout by
    /// one repaint, and the pivot is at the origin until the first Repaint.
    /// </summary>
    private Rect prevRect = new Rect();

    /// The number of animation frames per second.
    public float framesPerSecond = 4f;

    /// The number of rotations the animation should make under one second.
    public int numberOfRotations = 12;

    /// <summary>
    /// Gets the current angle in the animation.
    /// </summary>
    /// <value>The current rotation.</value>
    public float CurrentRotation
    {
        get { return currentRotation; }
    }

    /// <summary>
    /// Unity callback called when the object is first setup.
    /// </summary>
    private void Start()
    {
        iconStyle = new GUIStyle();
        iconStyle.normal.background = loadingTexture;
    }

    /// <summary>
    /// Unity callback called during an update iteration.
    /// </summary>
    private void Update()
    {
        // The cycle lasts numberOfRotations / framesPerSecond seconds, 12 / 4 = 3 with the
        // defaults; wrapping curTime keeps it small.
        if (curTime > (numberOfRotations / framesPerSecond))
        {
            curTime -= numberOfRotations / framesPerSecond;
        }
        curTime += Time.deltaTime;
        // Steps in whole frames instead of rotating smoothly; with 12 frames each step is 30
        // degrees.
        int currentFrame = (int)((curTime) * framesPerSecond) % numberOfRotations;
        // A framesPerSecond or numberOfRotations of zero would divide by zero here.
        currentRotation = currentFrame * (360f / (float)numberOfRotations);
    }

    /// <summary>
    /// GUI callback called to draw the animated GUI element.
    /// @note The animation is drawn in the top left corner.
    /// </summary>
    public void Draw(params GUILayoutOption[] options)
    {
        Matrix4x4 prevMatrix = GUI.matrix;
        // The box is rotated about the centre of the rect from the previous Repaint, because
        // GUILayout only knows the new rect after Box returns.
        GUIUtility.RotateAroundPivot(-currentRotation, prevRect.center);
        GUILayout.Box(string.Empty, iconStyle, options);
        GUI.matrix = prevMatrix;

        if(Event.current.type == EventType.Repaint)
        {
            // GetLastRect is only valid on Repaint; during layout it returns a placeholder rect.
            prevRect = GUILayoutUtility.GetLastRect();
        }

        // draw percentage
        if(drawPercentageInCenter)
        {
            // GetStyle looks the style up by name in the current skin.
            GUIStyle style = (!string.IsNullOrEmpty(percentageStyle) ? GUI.skin.GetStyle(percentageStyle) : GUI.skin.label);
            GUI.Label(prevRect, percentage.ToString(), style);
        }
    }


    /// <summary>
    /// Takes an explicit rect, so it has no one-frame lag in the pivot or label position.
    /// </summary>
    public void Draw(Rect area)
    {
        Matrix4x4 prevMatrix = GUI.matrix;
        GUIUtility.RotateAroundPivot(-currentRotation, area.center);
        GUI.Box(area, string.Empty, iconStyle);
        GUI.matrix = prevMatrix;

        // draw percentage
        if(drawPercentageInCenter)
        {
            GUIStyle style = (!string.IsNullOrEmpty(percentageStyle) ? GUI.skin.GetStyle(percentageStyle) : GUI.skin.label);
            GUI.Label(area, percentage.ToString(), style);
        }
    }

    /// <summary>
    /// Sets the percentage to show
    /// </summary>
    /// <param name="percentage">The percentage to show in the loading animation</param>
    public void SetPercentage(int percentage)
    {
        this.percentage = percentage;
    }
}
