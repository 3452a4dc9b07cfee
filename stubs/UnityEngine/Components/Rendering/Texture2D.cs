// Stand-in for Unity's UnityEngine.Texture2D (engine not available here).
using System;

namespace UnityEngine
{
    /// A texture whose pixels are kept in memory (a blank placeholder has none).
    public class Texture2D : Texture
    {
        Color[] pixels = new Color[0];
        int w, h;

        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public override int width
        {
            get { return w; }
            set { Resize(value, h); }
        }

        public override int height
        {
            get { return h; }
            set { Resize(w, value); }
        }

        void Resize(int width, int height)
        {
            w = Math.Max(0, width);
            h = Math.Max(0, height);
            pixels = new Color[w * h];
        }

        /// Out-of-range coordinates are clamped, as with Unity's default clamp wrap mode.
        public Color GetPixel(int x, int y)
        {
            if (pixels.Length == 0)
            {
                return new Color(0f, 0f, 0f, 0f);
            }
            return pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= w || y >= h)
            {
                return;
            }
            pixels[Index(x, y)] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != pixels.Length)
            {
                throw new ArgumentException("Texture2D.SetPixels: the array size does not match the texture size.");
            }
            Array.Copy(colors, pixels, pixels.Length);
        }

        /// Uploads the pixels to the graphics card in Unity; nothing to do here.
        public void Apply()
        {
        }

        int Index(int x, int y)
        {
            x = Math.Min(Math.Max(x, 0), w - 1);
            y = Math.Min(Math.Max(y, 0), h - 1);
            return y * w + x;
        }
    }
}
