/*
 * Runs a trace-the-lines drawing step. Start sizes the ScribblePainter canvas to 730 by 730, picks
 * the music for the current category, sets up a black pen with a mask, and loads every line sprite
 * for the chosen shape. Each Next press shows the following line sprite. After the last one it
 * stops painting, captures the drawing through shareCam, stores the result in GameData and loads
 * the dressing scene. Clear wipes the canvas, and Quit shows an interstitial ad before going back
 * to the chooser.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class drawlinesC : MonoBehaviour
{
    public Transform scribbleNode;
    public Transform bodyTrans;
    public Transform lineTrans;
    /// <summary>
    /// Resources path of the line sprites, built in Start from the category and shape stored in
    /// GameData.
    /// </summary>
    private string linePath = string.Empty;

    public Camera shareCam;
    Sprite[] allLines;
    /// <summary>
    /// Number of Next presses so far, which is also the index of the line sprite on display.
    /// </summary>
    int completeNum;
    // Start is called before the first frame update
    void Start()
    {
        // The canvas size is set before ResetCanvas further down, so the reset uses 730 by 730.
        SetScribbleSize();
        // A category not listed here leaves whatever music is already playing.
        switch (GameData.Instance.typeName)
        {
            case "food":
                AudioPlayer.Instance.PlayBgMusic("bgm_game1");
                break;
            case "animal":
                AudioPlayer.Instance.PlayBgMusic("bgm_game2");
                break;
            case "people":
                AudioPlayer.Instance.PlayBgMusic("bgm_game4"); 
                break;
            case "life":
                AudioPlayer.Instance.PlayBgMusic("bgm_game5");
                break;
            case "plant":
                AudioPlayer.Instance.PlayBgMusic("bgm_game3");
                break;
        }
        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().maskTexture = Resources.Load<Texture2D>("Image/shadow");
        scribbleNode.Find("ScribbleColorTest").GetComponent<ScribbleColorPartTest>().Init();
        // Dividing 255-based values by 255 gives opaque black (0, 0, 0, 1).
        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().penColor = new Color(0, 0, 0, 255) / 255.0f;
        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().brushScale = 0.2f;
        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().ResetCanvas();

        // With typeName "animal" and shapeName "cat" this becomes "Image/animal/cat"; every sprite
        // found there is a step.
        linePath = "Image/"+GameData.Instance.typeName+"/"+GameData.Instance.shapeName;

        allLines = Resources.LoadAll<Sprite>(linePath);
        // The folder must hold at least one sprite, or indexing element 0 throws.
        lineTrans.GetComponent<SpriteRenderer>().sprite = allLines[0];
        Rect rect = bodyTrans.Find("line").GetComponent<SpriteRenderer>().sprite.rect;

        UnityEngine.Debug.Log(-rect.width);

        // The corner markers sit 3.65 units from the body in scaled space; a body at the origin
        // with scale 2 puts them at (-7.3, -7.3) and (7.3, 7.3).
        transform.Find("LeftBottom").localPosition = bodyTrans.localPosition + new Vector3(-3.65f, -3.65f, 0) * bodyTrans.localScale.x;
        transform.Find("RightTop").localPosition = bodyTrans.localPosition + new Vector3(3.65f, 3.65f, 0) * bodyTrans.localScale.x;
    }

    

    public void NextBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        completeNum++;
        // With three sprites, presses 1 and 2 show sprites 1 and 2, and press 3 finishes.
        if (completeNum==allLines.Length)
        {
            scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().enabled = false;
            Texture2D tempTex  = ScreenShotCon.instance.GetCaptureTex(shareCam);
            // 730 matches the canvas pixel size, so a 1460-pixel capture gives a designScale of 2.
            GameData.Instance.designScale = tempTex.width / 730.0f;
            GameData.Instance.lineSprite = Sprite.Create(tempTex, new Rect(0, 0, tempTex.width, tempTex.height), new Vector2(0.5f, 0.5f));
            SceneManager.LoadScene("drawdress");
            // This still runs because LoadScene switches scenes only after the current frame.
            UnityEngine.Debug.Log("gameEnd");
        }
        else
        {
            lineTrans.GetComponent<SpriteRenderer>().sprite = allLines[completeNum];
        }
    }

    void SetScribbleSize()
    {
        //ScribbleColorCanvas的画布像素大小
        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasWidth  = 730;
        // This must match the 730 divisor used for designScale in NextBtnClick.
        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().canvasHeight = 730;
    }

    public void QuitBtnClick(Button button)
    {
        // The ad placement is named "homepage"; the scene change follows straight after the
        // request.
        ADManager.instance.showInterstital("homepage");
        SceneManager.LoadScene("choosegame");
    }

    public void ClearBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        // Only the painted canvas is cleared; the current line sprite and completeNum stay as they
        // are.
        scribbleNode.Find("ScribbleColorCanvas").GetComponent<ScribblePainter>().ResetCanvas();
    }
}
