/*
 * Draws textured scribble strokes from single-pointer input each LateUpdate. Like the colour
 * variant, it uses preTouchPos with Vector3.zero as the idle marker. Here it also updates the
 * painter's current position on every held frame and picks a sound from brushPre. Init turns the
 * component off, so input is ignored until something enables it again.
 */
using System.Collections;
using UnityEngine;

public class ScribleTexturePartTest : MonoBehaviour {
    public ScribblePainter painter;
    private bool m_isEraser;
    private float m_alpha = 1;
    private bool m_clickDraw;
    private bool m_isColorfulLine;
    public Texture[] penTexs;
    private int m_penTexIndex;
    private Vector3 preTouchPos = Vector3.zero;
    private string brushSoundName;
    /// <summary>
    /// This is the prefix for sound names, and a digit is appended to it each time a stroke starts.
    /// </summary>
    public string brushPre = "glitter";
    IEnumerator Start() {
        yield return new WaitForEndOfFrame();
        Application.targetFrameRate = 60;
    }

    void Update() {
    }

    void LateUpdate() {
        if (!enabled) return;
        if (InputUtil.CheckMouseOnUI()) return;
        if (Input.touchCount > 1) return;
        if (Input.touchCount == 1 && TouchCountDetect.Instance.GetCount() != TouchCountDetect.TouchCount.One) {
            preTouchPos = Vector3.zero;
            return;
        }

        if (Input.GetMouseButtonDown(0)) {
            if (painter) painter.SetStartPos(Input.mousePosition, Camera.main);
            if (painter) painter.SetCurPos(Input.mousePosition, Camera.main);
            if (painter && m_clickDraw) painter.ClickDraw(Input.mousePosition, null, null, painter.brushScale, null, null);
            preTouchPos = Input.mousePosition;
            // Range(1, 3) yields 1 or 2, so "glitter" gives glitter1 or glitter2.
            brushSoundName = brushPre + UnityEngine.Random.Range(1, 3);

        }

        if (Input.GetMouseButton(0)) {
            if (preTouchPos == Vector3.zero) {
                if (painter) painter.SetStartPos(Input.mousePosition, Camera.main);
                if (painter) painter.SetCurPos(Input.mousePosition, Camera.main);
                if (painter && m_clickDraw) painter.ClickDraw(Input.mousePosition, null, null, painter.brushScale, null, null);
                preTouchPos = Input.mousePosition;
              
                brushSoundName = brushPre + UnityEngine.Random.Range(1, 3);
            } else {
                // The current position is refreshed before each segment, unlike the colour
                // variant.
                if (painter) painter.SetCurPos(Input.mousePosition, Camera.main);
                if (painter && !m_clickDraw) painter.Drawing(Input.mousePosition, preTouchPos, null, null, painter.brushScale, null, null);
                preTouchPos = Input.mousePosition;
                if (!painter.isErase) {
                    AudioPlayer.Instance.PlaySoundEffect(brushSoundName, 1f, 0f);
                }
            }
        }

        if (Input.GetMouseButtonUp(0)) {
            preTouchPos = Vector3.zero;
            if (painter) painter.EndDraw();
        }
    }

    public void Init() {
        // While this is false, LateUpdate returns at once and no strokes are drawn.
        enabled = false;
        if (painter) {
            painter.Init();
            m_isEraser = painter.isErase;
            painter.ClearCanvas();
            painter.isErase = false;
            // With click drawing off, held frames always draw segments through Drawing.
            m_clickDraw = false;
            painter.brushScale = 0.7f;
            painter.canvasAlpha = 1f;
            painter.penTex = penTexs[0];
            painter.SetPenSize();
            painter.paintType = ScribblePainter.PaintType.Scribble;
        }
    }

    public void StopBrushSound() {
        AudioPlayer.Instance.StopMusicByPath(brushSoundName);
    }

    void OnGUI() {

    }

}
