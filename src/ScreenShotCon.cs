using System.IO;
using UnityEngine;

// Captures the picture between the scene's LeftBottom and RightTop markers and keeps the last shot.
public class ScreenShotCon
{
    private static ScreenShotCon _instance;
    public static ScreenShotCon instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ScreenShotCon();
            }
            return _instance;
        }
    }

    private Texture2D shotTex;

    // Renders cam into a screen-sized texture and reads back the markers' rectangle, or the whole
    // screen where they are absent.
    public Texture2D GetCaptureTex(Camera cam)
    {
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        cam.targetTexture = rt;
        cam.Render();
        RenderTexture.active = rt;

        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        GameObject leftBottom = GameObject.Find("LeftBottom");
        GameObject rightTop = GameObject.Find("RightTop");
        if (leftBottom != null && rightTop != null)
        {
            Vector3 min = cam.WorldToScreenPoint(leftBottom.transform.position);
            Vector3 max = cam.WorldToScreenPoint(rightTop.transform.position);
            rect = new Rect(Mathf.RoundToInt(min.x), Mathf.RoundToInt(min.y), Mathf.RoundToInt(max.x - min.x), Mathf.RoundToInt(max.y - min.y));
        }
        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();

        cam.targetTexture = null;
        RenderTexture.active = null;
        return tex;
    }

    // Saved as <name>.png in persistentDataPath.
    public void ShotTexSaveToPhoto(Camera cam, string name)
    {
        shotTex = GetCaptureTex(cam);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name + ".png"), shotTex.EncodeToPNG());
    }

    public Texture2D GetShotTex()
    {
        return shotTex;
    }
}
