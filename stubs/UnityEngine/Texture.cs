// Stand-in for the Unity engine (UnityEngine): textures. Texture2D keeps its pixels (row 0 at the
// bottom), decodes PNG/JPG with StbImageSharp and encodes PNG with StbImageWriteSharp; Cubemap.
using System;
using System.IO;
using ReadComponents = StbImageSharp.ColorComponents;
using WriteComponents = StbImageWriteSharp.ColorComponents;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public enum CubemapFace { Unknown = -1, PositiveX = 0, NegativeX = 1, PositiveY = 2, NegativeY = 3, PositiveZ = 4, NegativeZ = 5 }

    public class Texture : Object
    {
        internal int texWidth;
        internal int texHeight;

        public int width { get { return texWidth; } }
        public int height { get { return texHeight; } }

        // A distinct number per texture, as the graphics driver's texture name would be.
        public int GetNativeTextureID() { return GetInstanceID(); }

        // What a pixel of the format keeps: formats without alpha read back opaque.
        internal static Color32 Stored(Color32 c, TextureFormat format)
        {
            if (format == TextureFormat.RGB24) c.a = 255;
            return c;
        }
    }

    public class Texture2D : Texture
    {
        TextureFormat textureFormat;
        // Row by row, row 0 at the bottom.
        Color32[] pixels;

        Texture2D() { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Reinitialize(width, height, format); }

        void Reinitialize(int width, int height, TextureFormat format)
        {
            texWidth = width;
            texHeight = height;
            textureFormat = format;
            pixels = new Color32[width * height];
        }

        public TextureFormat format { get { return textureFormat; } }

        public Color[] GetPixels() { return Array.ConvertAll(pixels, c => (Color)c); }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length < pixels.Length) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data available in the source array.");
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Stored(colors[i], textureFormat);
        }

        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length < pixels.Length) throw new ArgumentException("Texture2D.SetPixels32: size of data to be filled was larger than the size of data available in the source array.");
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Stored(colors[i], textureFormat);
        }

        // Coordinates outside the texture repeat, as with the default wrap mode.
        public Color GetPixel(int x, int y)
        {
            if (pixels.Length == 0) return Color.clear;
            x = ((x % texWidth) + texWidth) % texWidth;
            y = ((y % texHeight) + texHeight) % texHeight;
            return pixels[y * texWidth + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= texWidth || y >= texHeight) return;
            pixels[y * texWidth + x] = Stored(color, textureFormat);
        }

        // The pixels are already where the scripts read them; nothing is uploaded.
        public void Apply() { }

        public void Compress(bool highQuality) { }

        // Decodes a PNG or JPG: the texture takes the image's size (PNG as ARGB32, JPG as RGB24).
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 4) return false;
            bool png = data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
            bool jpg = data[0] == 0xFF && data[1] == 0xD8;
            if (!png && !jpg) return false;
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromMemory(data, ReadComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            if (image == null) return false;
            Reinitialize(image.Width, image.Height, jpg ? TextureFormat.RGB24 : TextureFormat.ARGB32);
            byte[] d = image.Data;
            for (int y = 0; y < texHeight; y++)
            {
                for (int x = 0; x < texWidth; x++)
                {
                    int source = ((texHeight - 1 - y) * texWidth + x) * 4;
                    pixels[y * texWidth + x] = Stored(new Color32(d[source], d[source + 1], d[source + 2], d[source + 3]), textureFormat);
                }
            }
            return true;
        }

        // The file lists the top row first.
        public byte[] EncodeToPNG()
        {
            bool opaque = textureFormat == TextureFormat.RGB24;
            int comps = opaque ? 3 : 4;
            byte[] data = new byte[pixels.Length * comps];
            int i = 0;
            for (int y = texHeight - 1; y >= 0; y--)
            {
                for (int x = 0; x < texWidth; x++)
                {
                    Color32 c = pixels[y * texWidth + x];
                    data[i++] = c.r;
                    data[i++] = c.g;
                    data[i++] = c.b;
                    if (!opaque) data[i++] = c.a;
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(data, texWidth, texHeight, opaque ? WriteComponents.RedGreenBlue : WriteComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        // Nothing is drawn, so the screen is blank: the part of the source on the screen reads
        // as opaque black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            int left = (int)source.x, bottom = (int)source.y;
            for (int sy = Math.Max(bottom, 0); sy < Math.Min(bottom + (int)source.height, Screen.height); sy++)
            {
                for (int sx = Math.Max(left, 0); sx < Math.Min(left + (int)source.width, Screen.width); sx++)
                    SetPixel(destX + sx - left, destY + sy - bottom, Color.black);
            }
        }
    }

    public sealed class Cubemap : Texture
    {
        TextureFormat cubeFormat;
        Color32[][] faces = new Color32[6][];

        Cubemap() { }

        public Cubemap(int size, TextureFormat format, bool mipmap)
        {
            texWidth = size;
            texHeight = size;
            cubeFormat = format;
            for (int i = 0; i < 6; i++) faces[i] = new Color32[size * size];
        }

        public TextureFormat format { get { return cubeFormat; } }

        public void SetPixels(Color[] colors, CubemapFace face)
        {
            Color32[] target = faces[(int)face];
            if (colors.Length < target.Length) throw new ArgumentException("Cubemap.SetPixels: array size mismatch");
            for (int i = 0; i < target.Length; i++) target[i] = Stored(colors[i], cubeFormat);
        }

        public Color[] GetPixels(CubemapFace face) { return Array.ConvertAll(faces[(int)face], c => (Color)c); }

        public void Apply() { }
    }

    // Only declared: the scripts hold a field of it; the camera picture comes through the tracker.
    public sealed class WebCamTexture : Texture { }
}
