using UnityEngine;

/// <summary>
/// Handles loading animation control, rotation speed and display toggle.
/// </summary>
public class LoadingView : MonoBehaviour, IGUIElement, ILoadingView
{
    /// <summary>
    /// The icon size is a fraction of the screen width, for example 144 pixels on a 1920 pixel wide
    /// screen.
    /// </summary>
    private const float loadingIconSizeFract = 0.075f;
    /// <summary>
    /// Multiplies the screen height to give the logo width, so the logo is slightly wider than the
    /// screen is tall.
    /// </summary>
    private const float logoSizeFraction = 1.085f;
    private const float loadingMarginFract = 0.05f;

    //! HUD object to draw onto.
    public HUD hud;
    
    /// <summary>
    /// When true, the foregroundStyle background is drawn full screen over the white layer.
    /// </summary>
    public bool showForeground = true;

    //! Loading animation object that decides animation speed and rotations.
    public LoadingAnimation loadingAnimation;

    //! The GUIStyle to use for the foreground.
    public string foregroundStyle;

    //! The logo of the loading view.
    public Texture2D logo;

    //! The white boot screen to show before the uGUI (TitleView) is loaded in.
    public Texture2D white;

    //! Boolean indicating whether we should draw the loading percentage or not. This is used for some consoles that has nothing else (and can't draw any of their own UI either)
    public bool drawPercentage;

    public bool stretchForeground = true;

    private bool isOpen = false;

    //! Whether the view is opened at present.
    /*!
     * This is true even when the view is faded away.
     */
    public bool IsOpen
    {
        get { return isOpen; }
    }
    
    /// <summary>
    /// Determines whether a point at a given location is over the loading view.
    /// @note Loading view can't be pressed, so always returns false!
    /// </summary>
    /// <returns><c>true</c> if the given point is over the loading view; otherwise, <c>false</c>. Always false (see above)!</returns>
    /// <param name="x">The x coordinate. In GUI space.</param>
    /// <param name="y">The y coordinate. In GUI space.</param>
    public bool IsOverView(float x, float y)
    {
        return false;
    }
    
    /// <summary>
    /// Unity callback called when the object is first setup.
    /// </summary>
    private void Start()
    {
        // ensures componet is always drawn last!
        hud.AddElement(this, (int.MaxValue - 2));
    }

    private void OnDestroy()
    {
        if(hud != null)
        {
            hud.RemoveElement(this);
        }
    }

    /// <summary>
    /// GUI callback called to draw the view.
    /// </summary>
    public void Draw()
    {
        if (isOpen)
        {
            // loading icon rect
            float loadingIconSize = (loadingIconSizeFract * Screen.width);
            Rect loadingIconRect = new Rect((Screen.width - loadingIconSize) * 0.5f, (Screen.height - loadingIconSize) * 0.5f, loadingIconSize, loadingIconSize);

            // fade full screen white if available
            if (white != null)
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), white);
            }

            // fade full screen background
            if(showForeground)
            {
                // foregroundStyle must name a style in the current skin.
                GUI.DrawTexture(new Rect(0, 0 , Screen.width, Screen.height), GUI.skin.GetStyle(foregroundStyle).normal.background, (stretchForeground ? ScaleMode.StretchToFill : ScaleMode.ScaleToFit));
            }

            // draw logo
            if (logo != null)
            {
                // The logo is scaled by width and its height follows the texture aspect ratio.
                Vector2 logoSize = GetConstantAspectSize(logo, logoSizeFraction * Screen.height);

                // no rotation for logo
                GUI.DrawTexture(new Rect((Screen.width - logoSize.x) * 0.5f, (Screen.height - logoSize.y) * 0.5f, logoSize.x, logoSize.y), logo);
            }

            // draw loading icon
            if (loadingAnimation != null)
            {
                // BEGIN: vertical/horizontal layout
                GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
                GUILayout.BeginHorizontal();
                {
                    // The flexible spaces push the icon to the bottom right, with a margin of 5
                    // percent of the screen width on the right and below.
                    GUILayout.FlexibleSpace();
                    GUILayout.BeginVertical();
                    {
                        GUILayout.FlexibleSpace();
                        
                        // rotating texture
                        loadingAnimation.Draw(GUILayout.Width(loadingIconRect.width), GUILayout.Height(loadingIconRect.height));
                        
                        // expected margin
                        GUILayout.Space(loadingMarginFract * Screen.width);
                    }
                    GUILayout.EndVertical();

                    // expected margin
                    GUILayout.Space(loadingMarginFract * Screen.width);
                }
                GUILayout.EndHorizontal();
                GUILayout.EndArea();
            }
            // END: vertical/horizontal
        }
    }

    /// <summary>
    /// Callback called every update cycle.
    /// </summary>
    public void OnUpdate()
    {
    }

    /// <summary>
    /// Opens the LoadingView.
    /// </summary>
    public void Open()
    {
        if(loadingAnimation != null)
        {
            // The percentage flag is copied on each Open, so changing drawPercentage while the
            // view is open has no effect until it is opened again.
            loadingAnimation.drawPercentageInCenter = drawPercentage;
        }
        isOpen = true;
    }

    /// <summary>
    /// Closes the LoadingView.
    /// </summary>
    public void Close()
    {
        isOpen = false;
    }

    /// <summary>
    /// Sets the percentage shown in the animation.
    /// @note This does nothing if its not used in conjunction with LoadingAnimation.
    /// </summary>
    /// <param name="percentage">The percentage to show.</param>
    public void SetPercentage(int percentage)
    {
        if(loadingAnimation != null)
        {
            loadingAnimation.SetPercentage(percentage);
        }
    }

    //! Helper method to fit the aspect of a given texture to requested width. Useful for GUI::DrawTexture()
    private Vector2 GetConstantAspectSize(Texture texture, float width)
    {
        // Height is width divided by the aspect ratio; a 200x100 texture at width 400 gives
        // 400x200.
        return new Vector2(width, width / ((float)texture.width / (float)texture.height));
    }
}
