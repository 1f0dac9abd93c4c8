/*
 * Turns single-pointer mouse or touch input into brush strokes on a ScribblePainter each
 * LateUpdate, and plays a randomly chosen stroke sound while drawing. preTouchPos holds the
 * previous pointer position, and Vector3.zero marks that no stroke is running, so the press, held
 * and release branches start, extend or end a stroke around it. Init resets the painter's canvas
 * and brush, and SetPenTex and StopBrushSound are called from outside.
 */
using System.Collections;
using UnityEngine;

public class ScribbleColorPartTest : MonoBehaviour {
    public ScribblePainter painter;
    private bool m_isEraser;
    private float m_alpha = 1;
    private bool m_clickDraw;
    private bool m_isColorfulLine;
    public Texture[] penTexs;
    private int m_penTexIndex;
    private Vector3 preTouchPos = Vector3.zero;
    private string brushSoundName;
    IEnumerator Start() {
        yield return new WaitForEndOfFrame();
        // The frame rate is set only after the first frame has finished rendering.
        Application.targetFrameRate = 60;
    }

    void Update() {
    }

    void LateUpdate() {
        if (!enabled) return;
        if (InputUtil.CheckMouseOnUI()) return;
        // Multi-touch frames are ignored without resetting preTouchPos, so a stroke in progress
        // resumes from its last point.
        if (Input.touchCount > 1) return;
        // A single touch while TouchCountDetect still reports More cancels the stroke; clearing
        // preTouchPos makes the next held frame start a fresh stroke.
        if (Input.touchCount == 1 && TouchCountDetect.Instance.GetCount() != TouchCountDetect.TouchCount.One) {
            preTouchPos = Vector3.zero;
            return;
        }

        if (Input.GetMouseButtonDown(0)) {
            if (painter) painter.SetStartPos(Input.mousePosition, Camera.main);
            if (painter) painter.SetCurPos(Input.mousePosition, Camera.main);
            if (painter && m_clickDraw) painter.ClickDraw(Input.mousePosition, null, null, painter.brushScale, null, null);
            preTouchPos = Input.mousePosition;
            // Random.Range with integers excludes the upper bound, so this picks crayon1 to
            // crayon3.
            brushSoundName = "crayon" + UnityEngine.Random.Range(1, 4);
        }

        // On the press frame this is also true and preTouchPos was just set, so the else branch
        // runs at once and draws from the point to itself.
        if (Input.GetMouseButton(0)) {
            // This branch only runs while the button is held after a cancelled stroke, and it
            // restarts the stroke without drawing a segment.
            if (preTouchPos == Vector3.zero) {
                if (painter) painter.SetStartPos(Input.mousePosition, Camera.main);
                if (painter) painter.SetCurPos(Input.mousePosition, Camera.main);
                if (painter && m_clickDraw) painter.ClickDraw(Input.mousePosition, null, null, painter.brushScale, null, null);
                preTouchPos = Input.mousePosition;
                brushSoundName = "brush" + UnityEngine.Random.Range(1, 4);
            } else {
                // Each held frame draws one segment from the previous position to the current one,
                // and then that position becomes the previous one.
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
        if (painter) {
            painter.Init();
            // The painter's eraser flag is saved before Init forces erase mode off.
            m_isEraser = painter.isErase;
            painter.ClearCanvas();
            painter.isErase = false;
            painter.brushScale = 0.7f;
            painter.canvasAlpha = 1f;
            // penTexs needs at least one element here.
            painter.penTex = penTexs[0];
            painter.SetPenSize();
            painter.paintType = ScribblePainter.PaintType.DrawColorfulLine;
            painter.ResetCanvas();
            painter.Dyeing(Color.white);
        }
    }

    public void SetPenTex(int texNum) {
        // texNum must be a valid index into penTexs.
        painter.penTex = penTexs[texNum];
    }


    public void StopBrushSound() {
        // This stops only the most recently chosen sound name.
        AudioPlayer.Instance.StopMusicByPath(brushSoundName);
    }

    void OnGUI() {

    }

}
