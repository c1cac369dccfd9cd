/*
 * Redirects a canvas into a texture sized from the canvas's own bounds. An assigned orthographic
 * camera renders it, and the texture becomes a material's main texture; OnDestroy releases it.
 */
using UnityEngine;

[RequireComponent(typeof(Canvas))]
public class RenderCanvasToTexture : MonoBehaviour
{
    public Camera renderCam;
    public RenderTexture renderTexture;
    public Material mapMaterial;
    Canvas canvas;

    void Awake()
    {
        canvas = GetComponent<Canvas>();

        Bounds bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(transform);
        int width = (int)(bounds.extents.x * 2.0f);
        int height = (int)(bounds.extents.y * 2.0f);
        renderTexture = new RenderTexture(width, height, 1);
        renderTexture.generateMips = true;
        renderTexture.useMipMap = true;

        // Half the height, so the camera's view spans the texture's height: bounds of 1024 by 512
        // give a 1024×512 texture and an orthographic size of 256.
        renderCam.orthographicSize = height * 0.5f;
        renderCam.targetTexture = renderTexture;

        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = renderCam;

        mapMaterial.mainTexture = renderTexture;
    }

    void OnDestroy()
    {
        if (renderTexture != null)
        {
            renderTexture.DiscardContents();
            Destroy(renderTexture);
            renderTexture = null;
        }
    }
}
