// Stand-in for Unity's textures, sprites, sprite renderers and cameras (the engine is not available here).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { ARGB32 = 5 }

    public class Texture : Object
    {
        // Pixels, row 0 at the bottom as in Unity.
        internal Color[] pixels;
        internal int w, h;
        public int width => w;
        public int height => h;
        internal void Resize(int width, int height) { w = width; h = height; pixels = new Color[w * h]; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { Resize(width, height); }
        /// <summary>
        /// format and mipChain are ignored; every texture keeps float colours in pixels, with no
        /// storage format or mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) {}

        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, pixels.Length);
        /// <summary>
        /// Empty, as readers use the pixels array directly, while in Unity changes reach the GPU
        /// only after Apply.
        /// </summary>
        public void Apply() {}

        // Decodes a PNG or JPG and takes its size, as Unity does.
        public bool LoadImage(byte[] data)
        {
            var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            Resize(img.Width, img.Height);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int i = ((h - 1 - y) * w + x) * 4;  // image rows run top-down
                    pixels[y * w + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
                }
            // Always returns true, where Unity returns false for data it cannot decode.
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var data = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    int i = ((h - 1 - y) * w + x) * 4;
                    data[i] = c.r; data[i + 1] = c.g; data[i + 2] = c.b; data[i + 3] = c.a;
                }
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }

        // Copies the source rectangle of RenderTexture.active to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // With no active RenderTexture rt is null and this throws, where Unity reads from the
            // screen instead.
            var rt = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (sx + x >= 0 && sy + y >= 0 && sx + x < rt.w && sy + y < rt.h)
                        SetPixel(destX + x, destY + y, rt.pixels[(sy + y) * rt.w + sx + x]);
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { Resize(width, height); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }  // in pixels from the rect's corner, as in Unity
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // An orthographic camera looking down +z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int cullingMask = -1;
        public RenderTexture targetTexture;

        /// <summary>
        /// Found by the object name Main Camera, where Unity looks for the MainCamera tag.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.name == "Main Camera");

        float UnitsPerPixel(float screenHeight) => 2 * orthographicSize / screenHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 cam = transform.position;
            float u = UnitsPerPixel(Screen.height);
            return new Vector3(cam.x + (p.x - Screen.width / 2f) * u, cam.y + (p.y - Screen.height / 2f) * u, cam.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 cam = transform.position;
            float u = UnitsPerPixel(Screen.height);
            return new Vector3(Screen.width / 2f + (p.x - cam.x) / u, Screen.height / 2f + (p.y - cam.y) / u, p.z - cam.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));

        // Clears the target and paints the sprites it sees, lowest sortingOrder first.
        public void Render()
        {
            var target = targetTexture;
            if (target == null) return;
            Array.Fill(target.pixels, Color.clear);
            // Only SpriteRenderers are drawn, ordered by sortingOrder alone; Unity also draws
            // other renderers and weighs the sorting layer.
            var renderers = FindObjectsOfType<SpriteRenderer>()
                .Where(r => r.enabled && r.sprite != null && (cullingMask & (1 << r.gameObject.layer)) != 0)
                .OrderBy(r => r.sortingOrder);
            foreach (var r in renderers) Paint(r, target);
        }

        void Paint(SpriteRenderer r, RenderTexture target)
        {
            Sprite s = r.sprite;
            // Rotation is not read, so sprites are painted axis-aligned, unlike Unity, which
            // rotates them with their transform.
            Vector3 pos = transform.position, at = r.transform.position, scale = r.transform.lossyScale;
            float u = UnitsPerPixel(target.h);
            // sprite pixels per target pixel, and the sprite's left/bottom edges in target pixels
            float kx = u * s.pixelsPerUnit / scale.x, ky = u * s.pixelsPerUnit / scale.y;
            float ox = (at.x - pos.x) / u + target.w / 2f, oy = (at.y - pos.y) / u + target.h / 2f;
            float ax = ox - s.pivot.x / kx, bx = ox + (s.rect.width - s.pivot.x) / kx;
            float ay = oy - s.pivot.y / ky, by = oy + (s.rect.height - s.pivot.y) / ky;
            int x0 = Math.Max(0, (int)Math.Floor(Math.Min(ax, bx))), x1 = Math.Min(target.w, (int)Math.Ceiling(Math.Max(ax, bx)));
            int y0 = Math.Max(0, (int)Math.Floor(Math.Min(ay, by))), y1 = Math.Min(target.h, (int)Math.Ceiling(Math.Max(ay, by)));
            Texture2D tex = s.texture;
            for (int y = y0; y < y1; y++)
            {
                int sy = (int)Math.Floor((y + 0.5f - oy) * ky + s.pivot.y);
                if (sy < 0 || sy >= s.rect.height) continue;
                for (int x = x0; x < x1; x++)
                {
                    int sx = (int)Math.Floor((x + 0.5f - ox) * kx + s.pivot.x);
                    if (sx < 0 || sx >= s.rect.width) continue;
                    Color c = tex.pixels[((int)s.rect.y + sy) * tex.w + (int)s.rect.x + sx] * r.color;
                    if (c.a <= 0) continue;
                    ref Color d = ref target.pixels[y * target.w + x];
                    float a = c.a + d.a * (1 - c.a);
                    Color o = (c * c.a + d * (d.a * (1 - c.a))) / a;
                    o.a = a;
                    d = o;
                }
            }
        }
    }
}
