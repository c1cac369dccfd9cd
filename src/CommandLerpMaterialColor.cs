/*
 * Command behaviour that blends a renderer's material colour from its current value to a target
 * colour over a set time.
 */
using UnityEngine;

public class CommandLerpMaterialColor : CommandBehaviour
{
    #region Serialized Fields

    [SerializeField]
    private Renderer targetRenderer;

    [SerializeField]
    private Color toColor;

    [SerializeField]
    private float blendTime = 1.0f;

    #endregion

    #region Private Data Members

    private Color fromColor;

    private float progress;

    private bool isBlending;

    #endregion

    #region Unity Engine Callbacks

    private void Awake()
    {
    }

    private void Update()
    {
        if (isBlending)
        {
            // With blendTime 1 at 60 frames per second, progress rises by about 0.0167 per frame
            // and reaches 1 after about 60 frames.
            progress += Time.deltaTime / blendTime;
            targetRenderer.material.color = Color.Lerp(fromColor, toColor, SmoothInterpolate.interpolate(progress));

            // Progress can overshoot 1 on the last frame; the blend stops after that frame's
            // colour is applied.
            if (progress >= 1.0f)
            {
                isBlending = false;
            }
        }
    }

    #endregion

    #region Utilities

    protected override void DoExecute()
    {
        // The start colour is read at execution time, so re-executing mid-blend restarts from the
        // colour currently shown.
        fromColor = targetRenderer.material.color;
        progress = 0.0f;
        isBlending = true;
    }

    #endregion
}
