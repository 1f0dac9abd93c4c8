// Stand-in for the Scribble painting plug-in (its GPU painter is not available here): paints on the CPU.
using UnityEngine;

public class ScribblePainter : MonoBehaviour
{
    public enum PaintType { DrawColorfulLine, Scribble }

    public int canvasWidth = 512;
    public int canvasHeight = 512;
    public float canvasAlpha = 1f;
    public float brushScale = 1f;
    public float drawLerpDamp = 1f;
    public Color penColor = Color.black;
    public bool isErase;
    public Texture penTex;
    public Texture maskTexture;
    public Texture sourceTexture;
    public PaintType paintType = PaintType.DrawColorfulLine;

    private Texture2D m_canvas;
    private Color[] m_pixels;
    private SpriteRenderer m_renderer;
    private Vector2 m_penPos;  // last stamped canvas pixel
    private Vector2 m_curPos;  // where the pen is heading
    private int m_penW, m_penH;
    private Texture m_maskOf;
    private float[] m_maskAlpha;

    // Makes the canvas and shows it through the SpriteRenderer on this object.
    public void Init()
    {
        m_renderer = GetComponent<SpriteRenderer>();
        if (m_renderer == null) m_renderer = gameObject.AddComponent<SpriteRenderer>();
        ResetCanvas();
    }

    public void ResetCanvas()
    {
        if (m_renderer == null) { Init(); return; }
        m_canvas = new Texture2D(canvasWidth, canvasHeight);
        m_pixels = new Color[canvasWidth * canvasHeight];
        m_renderer.sprite = Sprite.Create(m_canvas, new Rect(0, 0, canvasWidth, canvasHeight), new Vector2(0.5f, 0.5f), 100);
        Apply();
    }

    public void ClearCanvas()
    {
        for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = Color.clear;
        Apply();
    }

    // Fills the canvas with a colour where the mask allows.
    public void Dyeing(Color color)
    {
        float[] mask = MaskAlpha(maskTexture);
        for (int i = 0; i < m_pixels.Length; i++)
            if (mask == null || mask[i] > 0.5f) m_pixels[i] = color;
        Apply();
    }

    public void SetPenSize()
    {
        SetPenSize(penTex, brushScale);
    }

    private void SetPenSize(Texture pen, float scale)
    {
        m_penW = Mathf.Max(1, Mathf.RoundToInt(pen.width * scale));
        m_penH = Mathf.Max(1, Mathf.RoundToInt(pen.height * scale));
    }

    public void SetStartPos(Vector3 screenPos, Camera cam)
    {
        m_penPos = ToCanvas(screenPos, cam);
    }

    public void SetCurPos(Vector3 screenPos, Camera cam)
    {
        m_curPos = ToCanvas(screenPos, cam);
    }

    // Moves the pen toward the new point by drawLerpDamp, stamping along the way.
    public void Drawing(Vector3 screenPos, Vector3 prevScreenPos, Camera cam, Texture pen, float scale, Texture source, Texture mask)
    {
        if (!enabled) return;
        if (m_canvas == null) Init();
        pen = pen ? pen : penTex;
        SetPenSize(pen, scale);
        Vector2 from = m_penPos;
        m_curPos = ToCanvas(screenPos, cam);
        Vector2 to = Vector2.Lerp(from, m_curPos, drawLerpDamp);
        float step = Mathf.Max(1f, Mathf.Min(m_penW, m_penH) / 4f);
        int n = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(from, to) / step));
        float[] penAlpha = PenAlpha(pen);
        float[] maskAlpha = MaskAlpha(mask ? mask : maskTexture);
        Texture2D src = (Texture2D)(source ? source : sourceTexture);
        for (int i = 1; i <= n; i++) Stamp(Vector2.Lerp(from, to, (float)i / n), penAlpha, src, maskAlpha);
        m_penPos = to;
        Apply();
    }

    public void ClickDraw(Vector3 screenPos, Camera cam, Texture pen, float scale, Texture source, Texture mask)
    {
        if (!enabled) return;
        if (m_canvas == null) Init();
        pen = pen ? pen : penTex;
        SetPenSize(pen, scale);
        m_penPos = ToCanvas(screenPos, cam);
        Stamp(m_penPos, PenAlpha(pen), (Texture2D)(source ? source : sourceTexture), MaskAlpha(mask ? mask : maskTexture));
        Apply();
    }

    public void EndDraw()
    {
    }

    // Screen point -> canvas pixel (origin bottom-left), through the camera and this transform.
    private Vector2 ToCanvas(Vector3 screenPos, Camera cam)
    {
        Vector3 world = (cam ? cam : Camera.main).ScreenToWorldPoint(screenPos);
        Vector3 local = transform.InverseTransformPoint(world);
        return new Vector2(local.x * 100 + canvasWidth / 2f, local.y * 100 + canvasHeight / 2f);
    }

    // One pen print centred on p: src-over blend of the colour by the pen's alpha.
    private void Stamp(Vector2 p, float[] penAlpha, Texture2D src, float[] mask)
    {
        int w = m_canvas.width, h = m_canvas.height;
        int x0 = Mathf.RoundToInt(p.x - m_penW / 2f), y0 = Mathf.RoundToInt(p.y - m_penH / 2f);
        for (int py = 0; py < m_penH; py++)
        {
            int y = y0 + py;
            if (y < 0 || y >= h) continue;
            for (int px = 0; px < m_penW; px++)
            {
                int x = x0 + px, i = y * w + x;
                if (x < 0 || x >= w || (mask != null && mask[i] <= 0.5f)) continue;
                float a = penAlpha[py * m_penW + px];
                if (a <= 0) continue;
                Color dst = m_pixels[i];
                if (isErase) { dst.a *= 1 - a; m_pixels[i] = dst; continue; }
                Color c = paintType == PaintType.Scribble && src != null
                    ? src.GetPixel(x * src.width / w, y * src.height / h) : penColor;
                float sa = c.a * a, oa = sa + dst.a * (1 - sa);
                if (oa <= 0) continue;
                Color o = (c * sa + dst * (dst.a * (1 - sa))) / oa;
                o.a = oa;
                m_pixels[i] = o;
            }
        }
    }

    // The pen's alpha scaled (nearest) to the pen size, row by row from the bottom.
    private float[] PenAlpha(Texture pen)
    {
        Texture2D tex = (Texture2D)pen;
        Color[] c = tex.GetPixels();
        float[] a = new float[m_penW * m_penH];
        for (int y = 0; y < m_penH; y++)
            for (int x = 0; x < m_penW; x++)
                a[y * m_penW + x] = c[(y * tex.height / m_penH) * tex.width + x * tex.width / m_penW].a;
        return a;
    }

    // The mask's alpha scaled (nearest) to the canvas; null paints everywhere.
    private float[] MaskAlpha(Texture mask)
    {
        if (mask == null) return null;
        int w = m_canvas.width, h = m_canvas.height;
        if (mask == m_maskOf && m_maskAlpha.Length == w * h) return m_maskAlpha;
        Texture2D tex = (Texture2D)mask;
        Color[] c = tex.GetPixels();
        float[] a = new float[w * h];
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                a[y * w + x] = c[(y * tex.height / h) * tex.width + x * tex.width / w].a;
        m_maskOf = mask;
        return m_maskAlpha = a;
    }

    private void Apply()
    {
        m_canvas.SetPixels(m_pixels);
        m_canvas.Apply();
        m_renderer.color = new Color(1, 1, 1, canvasAlpha);
    }
}
