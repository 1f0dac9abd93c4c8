/*
 * Pans and zooms an orthographic camera from touch input in LateUpdate, and moves only while
 * TouchCountDetect reports More. One finger pans after a seeding frame. Two fingers moving in
 * similar directions pan, and otherwise they pinch to change the orthographic size. A pinch also
 * recomputes limitX and limitY from the starting size. CheckCameraBounds then clamps the camera to
 * half of those limits every frame. Start records the starting size and the screen aspect, and
 * hands ScheduleManager a callback that disables the scaler on GameTrans.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraMoveCon : MonoBehaviour
{
    public Transform GameTrans;
    //拖拽
    private Vector2 oldPos1;
    private Vector2 oldPos2;
    //镜头
    private float minSize = 1.5f;
    /// <summary>
    /// Travel limits are set only by a pinch zoom; both stay 0 until then, so every clamp holds the
    /// camera at x=0, y=0.
    /// </summary>
    private float limitY;
    private float limitX;
    //开始时候的长度
    private float firstCameraHeight;
    //宽高比
    private float aspect;
    //判定是只有一个点还是双点
    private bool isTouchOne;
    // Start is called before the first frame update
    void Start()
    {
        //获取镜头宽高
        firstCameraHeight = Camera.main.orthographicSize;
        // Converts the vertical limit into a horizontal one in MoveCamera; for example, 1920x1080
        // gives about 1.78.
        aspect = (float)Screen.width / (float)Screen.height;
        //设置部分初始化
        ScheduleManager.Schedule(() =>
        {
            GameTrans.GetComponent<Native2DLayerScaler>().enabled = false;
        }, 0.1f, false, 1);
    }

    // Update is called once per frame
    void Update()
    {
    }
    private void LateUpdate()
    {
        if (Input.touchCount == 1)
        {
            // With a single touch, nothing moves unless TouchCountDetect reports More, but the
            // bounds below are still applied.
            if (TouchCountDetect.Instance.GetCount() == TouchCountDetect.TouchCount.More)
            {
                if (isTouchOne)
                {
                    singlePointMoveCam();
                }
                else
                {
                    // The first qualifying frame only records the start point, so the pan has a
                    // baseline and does not jump.
                    oldPos1 = Input.GetTouch(0).position;
                    isTouchOne = true;
                }
            }
            
        }
        else if (Input.touchCount == 2)
        {
            // Clearing this makes a return to one finger reseed oldPos1 instead of panning from a
            // stale two-finger position.
            isTouchOne = false;
            if (TouchCountDetect.Instance.GetCount() == TouchCountDetect.TouchCount.More)
            {
                // Both baselines are seeded on the frame the second finger lands, and MoveCamera
                // measures deltas against them.
                if (Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    oldPos1 = Input.GetTouch(0).position;
                    oldPos2 = Input.GetTouch(1).position;
                }
                if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    MoveCamera();
                }
            }
        }
        else
        {
            // Cleared when the fingers are lifted too, so a later one-finger pan seeds again.
            isTouchOne = false;
        }
        // Runs every frame after any move and clamps to half the limits, which is tighter than the
        // move methods clamp.
        CheckCameraBounds();
    }
    private void singlePointMoveCam()
    {
        Vector2 newPos = Input.GetTouch(0).position;
        Vector3 posVec = newPos - oldPos1;
        // A vector's normalized direction times its length is the vector itself, so the camera
        // moves opposite the finger at 1/1000 unit per pixel: a 200 px swipe right shifts it 0.2
        // left.
        float x = Vector3.Distance(oldPos1, newPos);

        //减是我的手动里面和镜头的视野里面的感觉是反过来的，体验不好
        //不带速度带惯性
        Vector3 add = transform.position - posVec.normalized * x / 1000f;
        // The position is read from this object but written to Camera.main, so pans accumulate
        // only when this component sits on the main camera.
        float translationX = Mathf.Clamp(add.x, -limitX, limitX);
        float translationY = Mathf.Clamp(add.y, -limitY, limitY);
        Camera.main.transform.position = new Vector3(translationX, translationY, -10);
        // Advancing the baseline makes each frame move by that frame's delta only.
        oldPos1 = newPos;
    }
    //移动板子
    private void MoveCamera()
    {
        Vector2 newPos1 = Input.GetTouch(0).position;
        Vector2 newPos2 = Input.GetTouch(1).position;
        Vector3 posVec1 = newPos1 - oldPos1;
        Vector3 posVec2 = newPos2 - oldPos2;
        //计算方向向量的夹角的角度
        if (Vector3.Angle(posVec1, posVec2) < 40)
        {
            // Fingers whose moves are within 40 degrees of each other count as a drag, panning by
            // the first finger's delta; wider angles fall to the pinch branch.
            float x1 = Vector3.Distance(oldPos1, newPos1);
            float x2 = Vector3.Distance(oldPos2, newPos2);
            // If either finger moved 0.1 px or less, the baselines stay put and the delta keeps
            // growing until both pass.
            if (x1 > 0.1f && x2 > 0.1f)
            {

                //减是我的手动里面和镜头的视野里面的感觉是反过来的，体验不好
                Vector3 add = transform.position - posVec1.normalized * x1 / 1000f;
                float translationX = Mathf.Clamp(add.x, -limitX, limitX);
                float translationY = Mathf.Clamp(add.y, -limitY, limitY);
                Camera.main.transform.position = new Vector3(translationX, translationY, -10);
                oldPos1 = newPos1;
                oldPos2 = newPos2;
            }
        }
        else
        {
            float lastDis = Vector2.Distance(oldPos1, oldPos2);
            float currentDis = Vector2.Distance(newPos1, newPos2);
            // Spreading the fingers from 400 to 500 px apart gives an offset of 0.2, which shrinks
            // the size by 0.2 (zoom in); pinching in zooms out.
            float offset = (currentDis - lastDis) / 500f;
            // No zoom happens while either finger is over UI, and the baselines are left unchanged
            // then too.
            if (!(EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) ||
                EventSystem.current.IsPointerOverGameObject(Input.GetTouch(1).fingerId)))
            {
                float size = GetComponent<Camera>().orthographicSize - offset;
                size = Mathf.Clamp(size, minSize, 5);
                GetComponent<Camera>().orthographicSize = size;
                oldPos1 = newPos1;
                oldPos2 = newPos2;
                //你需要减去你镜头的一半长度对应的世界坐标的高度
                limitY = firstCameraHeight - Camera.main.orthographicSize;
                // For example, a starting size of 5 zoomed to 3 gives limitY 2 and, at an aspect
                // of 1.78, limitX about 3.56.
                limitX = limitY * aspect;
            }
        }
    }

    private void CheckCameraBounds()
    {
        // Halving the limits means limitY 2 keeps y within [-1, 1].
        float x = Mathf.Clamp(transform.position.x, -limitX / 2, limitX / 2);
        float y = Mathf.Clamp(transform.position.y, -limitY / 2, limitY / 2);
        Camera.main.transform.position = new Vector3(x, y, -10);
    }
}
