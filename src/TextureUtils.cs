/*
 * Returns a new mipmapped texture of the target size in the source's format, filled by bilinear
 * sampling of the source.
 */
using UnityEngine;

public static class TextureUtils
{
    public static Texture2D GetResizedTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D resizedTexture = new Texture2D(targetWidth, targetHeight, source.format, true);

        Color[] colors = resizedTexture.GetPixels(0);

        // This reduces to 1/targetWidth, so column x samples u = x/targetWidth; a target width of
        // 4 samples u 0, 0.25, 0.5 and 0.75.
        float xScale = 1.0f / ((float)source.width) * ((float)source.width / (float)targetWidth);
        float yScale = 1.0f / ((float)source.height) * ((float)source.height / (float)targetHeight);

        for (int i = 0; i < colors.Length; ++i) {
            // Pixel i in the GetPixels array sits at column i % targetWidth and row floor(i /
            // targetWidth).
            colors[i] = source.GetPixelBilinear(xScale * ((float)i % (float)targetWidth),
                                                yScale * Mathf.Floor((float)i / (float)targetWidth));
        }

        resizedTexture.SetPixels(colors, 0);
        resizedTexture.Apply();

        return resizedTexture;
    }
}
