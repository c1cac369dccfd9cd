// Stand-in for UnityEngine.Texture2D: a real pixel buffer per mip level; Apply and LoadImage are plain (no decoder: LoadImage leaves the texture and reports false).
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        Color[][] mips;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            int count = 1;
            if (mipChain)
                for (int size = Math.Max(width, height); size > 1; size /= 2) count++;
            mips = new Color[count][];
            for (int i = 0; i < count; i++) mips[i] = new Color[Math.Max(1, width >> i) * Math.Max(1, height >> i)];
        }

        public TextureFormat format { get; private set; }

        public Color[] GetPixels(int miplevel) { return (Color[])mips[miplevel].Clone(); }

        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors.Length != mips[miplevel].Length) throw new ArgumentException("SetPixels called with invalid number of pixels in the array");
            mips[miplevel] = (Color[])colors.Clone();
        }

        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float tx = x - x0, ty = y - y0;
            Color bottom = Color.Lerp(Pixel(x0, y0), Pixel(x0 + 1, y0), tx);
            Color top = Color.Lerp(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(bottom, top, ty);
        }

        Color Pixel(int x, int y)
        {
            x = ((x % width) + width) % width;
            y = ((y % height) + height) % height;
            return mips[0][y * width + x];
        }

        public void Apply()
        {
        }

        public bool LoadImage(byte[] data) { return false; }
    }
}
