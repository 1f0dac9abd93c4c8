/*
 * Builds a scrollable panel of other apps from a JSON list. The list comes from a file in
 * persistentDataPath when available, or from a bundled Resources text otherwise, and that same
 * choice decides whether cell images load from PNG files on disk or from Resources sprites. Start
 * sizes the scroll content for landscape or portrait, creates one prefab cell per entry with
 * localized text and a store link, and wires the open and quit buttons. Update then cycles
 * btn_more through the collected icons every three seconds with a flip tween.
 */
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class moreController : MonoBehaviour
{
    private string PrefabPath = "MoreImage/Prefab/cell";
    private string AppStoreURL = "https://itunes.apple.com/cn/app/id";
    private string GooglePlayURL = "https://play.google.com/store/apps/details?id=";
    private string bgPath = "MoreImage/bg/";
    private string logoPath = "MoreImage/logo/";
    private string saveiconBgPath = "/MoreImage/iconbg/";
    private static string localTxTpath = "/more.txt";
    private string jsonStr;
    private Transform currentContent;
    private bool isloaded;
    public bool isConfirm;
    private string moreUrl;
    private List<Sprite> allSprite = new List<Sprite>();

    // Use this for initialization
    void Start()
    {
        // The static path is overwritten before any read, so every file access below uses this
        // name.
        localTxTpath = "/more_googleplay.txt";
        //设置自己的icon
        transform.Find("btn_more").GetComponent<Image>().sprite =
            Resources.Load<Sprite>("MoreImage/logo/space");

        transform.Find("bg").gameObject.SetActive(true);

        //读取json文件
        if (moreInfo.instance.isFinishUpdate)
        {
            // When moreInfo reports its update finished, the file is opened without an existence
            // check; isloaded makes cells read their images from disk.
            StreamReader sr = new FileInfo(Application.persistentDataPath + localTxTpath).OpenText();
            jsonStr = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            isloaded = true;
        }
        else
        {
            // Otherwise an existing local file is preferred; the bundled text is the fallback, and
            // with it isloaded stays false, so images come from Resources.
            if (System.IO.File.Exists(Application.persistentDataPath + localTxTpath))
            {
                StreamReader sr = new FileInfo(Application.persistentDataPath + localTxTpath).OpenText();
                jsonStr = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                isloaded = true;
                Debug.Log(jsonStr);
            }
            else
            {
                TextAsset jsonFile = Resources.Load<TextAsset>("MoreImage/more_googleplay");
                jsonStr = jsonFile.text;
                Debug.Log(jsonStr);
            }
        }
        // Each element is expected to be an object carrying mainID, ChineseInfo, EnglishInfo and
        // DownLoadPath.
        JsonData jsondata = JsonMapper.ToObject(jsonStr);

        //格子数量
        int Rectcount = jsondata.Count;

        //初始化大小、设置content
        if (Screen.width > Screen.height)
        {
            currentContent = transform.Find("more/Rect/Content_h").transform;
            // Cells sit two per column, rounded up: 5 entries give width 3, so the content is
            // 3*480+200 = 1640 px wide.
            int width = (Rectcount % 2) == 1 ? (Rectcount / 2) + 1 : Rectcount / 2;
            currentContent.GetComponent<RectTransform>().sizeDelta = new Vector2(width * 480 + 200, 819);
            // The content is offset by half its width, which is 820 in that example.
            currentContent.GetComponent<RectTransform>().anchoredPosition = new Vector2((width * 480 + 200) / 2, 0);
            transform.Find("more/Rect").GetComponent<ScrollRect>().horizontal = true;
            //设置按钮大小
            transform.Find("btn_more").transform.localScale = Vector3.one;
            transform.Find("more/btn_quit").transform.localScale = Vector3.one;
            transform.Find("bg").transform.localScale = Vector3.one;
        }
        else
        {
            currentContent = transform.Find("more/Rect/Content_v").transform;
            // In portrait, cells sit two per row: 5 entries give height 3, so the content is 1400
            // px tall and is anchored at y -700.
            int height = (Rectcount % 2) == 1 ? (Rectcount / 2) + 1 : Rectcount / 2;
            currentContent.GetComponent<RectTransform>().sizeDelta = new Vector2(984, height * 400 + 200);
            currentContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(25f, -(height * 400 + 200) / 2);
            transform.Find("more/Rect").GetComponent<ScrollRect>().vertical = true;
            //设置按钮大小
            transform.Find("btn_more").transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            transform.Find("more/btn_quit").transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
            transform.Find("bg").transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        }
        // The ScrollRect is pointed at whichever container the orientation chose; the other
        // container is left as it is.
        transform.Find("more/Rect").GetComponent<ScrollRect>().content = currentContent.GetComponent<RectTransform>();
        //设置格子
        Font font;
        // Both Chinese variants share one font, and every other language uses the English one.
        if (LanguageManager.instance.GetLanguageName() == "ChineseSimplified" ||
            LanguageManager.instance.GetLanguageName() == "ChineseTraditional")
        {
            font = Resources.Load("Font/ChineseSimplified") as Font;
        }
        else
        {
            font = Resources.Load("Font/English") as Font;
        }
        //框架
        for (int i = 0; i < jsondata.Count; i++)
        {
            GameObject go = Resources.Load(PrefabPath) as GameObject;
            go = Instantiate(go);
            go.transform.SetParent(currentContent);
            //取消缩放
            go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            // When isloaded is false, sprites come from Resources by mainID; when it is true, they
            // come from PNG files under persistentDataPath.
            if (!isloaded)
            {
                go.transform.Find("bg_game").GetComponent<Image>().sprite
                    = Resources.Load<Sprite>(bgPath + jsondata[i]["mainID"]);
                go.transform.Find("bg_icon").GetComponent<Image>().sprite
                    = Resources.Load<Sprite>(logoPath + jsondata[i]["mainID"]);
            }
            else
            {
                go.transform.Find("bg_game").GetComponent<Image>().sprite
                    = LoadBgFromLocal(jsondata[i]["mainID"].ToString());
                go.transform.Find("bg_icon").GetComponent<Image>().sprite
                    = LoadLogoFromLocal(jsondata[i]["mainID"].ToString());
                
            }
            // Icons are collected in JSON order so Update can rotate btn_more through them.
            allSprite.Add(go.transform.Find("bg_icon").GetComponent<Image>().sprite);
            //设置字体
            go.transform.Find("bg_download/txt_download").GetComponent<Text>().font = font;
            go.transform.Find("txt_info").GetComponent<Text>().font = font;
            // Naming the cell by mainID lets it be found by the app id.
            go.name = jsondata[i]["mainID"].ToString();
            //设置介绍语言自动
            if (LanguageManager.instance.GetLanguageName() == "ChineseSimplified" ||
            LanguageManager.instance.GetLanguageName() == "ChineseTraditional")
            {
                go.transform.Find("txt_info").GetComponent<Text>().text = jsondata[i]["ChineseInfo"].ToString();
                go.transform.Find("bg_download/txt_download").GetComponent<Text>().text = "下载";
            }
            else
            {
                go.transform.Find("txt_info").GetComponent<Text>().text = jsondata[i]["EnglishInfo"].ToString();
                go.transform.Find("bg_download/txt_download").GetComponent<Text>().text = "Download";
            }
            //设置按钮
            string tempId = jsondata[i]["DownLoadPath"].ToString();
            // tempId is declared inside the loop, so each listener captures its own entry's
            // DownLoadPath and not the last one.
            go.transform.Find("btn_more").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                Application.OpenURL(GooglePlayURL + tempId);
            });
        }
        //设置按钮行为
        transform.Find("btn_more").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            transform.Find("more").gameObject.SetActive(true);
        });
        transform.Find("more/btn_quit").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioPlayer.Instance.PlayUIButtonSound();
            // Quitting shows the banner again and then hides the panel.
            PluginManagerAD.Instance.ShowBanner();
            backMore();
        });
    }

    private float timer = 0;
    private int currentBgNum = 0;
    // Update is called once per frame
    void Update()
    {
        // Every 3 seconds the index advances and wraps: with 4 icons it goes 1, 2, 3, 0. The first
        // switch shows entry 1, because the "space" logo set in Start is shown before it.
        if (timer < 3)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;
            if (currentBgNum == allSprite.Count - 1)
            {
                currentBgNum = 0;
            }
            else
            {
                currentBgNum++;
            }
            transform.Find("btn_more").GetComponent<Image>().sprite = allSprite[currentBgNum];
            // The button is turned edge-on about Y, and the DOTween call rotates it back to face
            // forward over 0.5 s, giving a flip reveal.
            transform.Find("btn_more").GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 90, 0);
            transform.Find("btn_more").GetComponent<RectTransform>().DORotateQuaternion(Quaternion.Euler(0, 0, 0), 0.5f);
        }
    }
    private void backMore()
    {
        transform.Find("more").gameObject.SetActive(false);
    }

    //加载背景图
    Sprite LoadBgFromLocal(string texName)
    {
        // bgPath has no leading slash, so one is inserted; for example, mainID 12 reads
        // MoreImage/bg/12.png under persistentDataPath.
        FileStream fs = new FileStream(Application.persistentDataPath + "/" + bgPath + texName + ".png",
            FileMode.Open, FileAccess.Read);
        fs.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fs.Length];
        // The whole file is read into memory in a single call and then handed to LoadImage.
        fs.Read(bytes, 0, (int)fs.Length);
        fs.Close();
        fs.Dispose();
        fs = null;

        int width = 434;
        int height = 240;
        // LoadImage resizes the texture to the decoded PNG, so 434x240 is only a starting size;
        // the Rect below uses the size after loading so the sprite covers the whole image.
        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        texture.LoadImage(bytes);

        Sprite sptmp = Sprite.Create(texture,
            new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        return sptmp;
    }
    //加载图标
    Sprite LoadLogoFromLocal(string texName)
    {
        // Same layout as the background path, under the logo folder, for example
        // MoreImage/logo/12.png.
        FileStream fs = new FileStream(Application.persistentDataPath + "/" + logoPath + texName + ".png",
            FileMode.Open, FileAccess.Read);
        fs.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, (int)fs.Length);
        fs.Close();
        fs.Dispose();
        fs = null;

        int width = 108;
        int height = 108;
        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        // As with backgrounds, the 108x108 size is replaced by the PNG's real dimensions.
        texture.LoadImage(bytes);
        Sprite sptmp = Sprite.Create(texture,
            new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        return sptmp;
    }
    Sprite loadImage(string imagePath)
    {
        // Unlike the two loaders above, this one takes a complete path rather than a name.
        FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
        fs.Seek(0, SeekOrigin.Begin);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, (int)fs.Length);
        fs.Close();
        fs.Dispose();
        fs = null;

        int width = 108;
        int height = 108;
        Texture2D texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        texture.LoadImage(bytes);
        Sprite sptmp = Sprite.Create(texture,
            new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        return sptmp;
    }

    //parent
    protected ParentalGate parentalGate;
    /// <summary>
    /// Agreeing opens the panel. Both handlers are detached before the gate object is destroyed, so
    /// it cannot call back into this component afterwards.
    /// </summary>
    private void OnParentAgree()
    {
        transform.Find("more").gameObject.SetActive(true);
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }
    /// <summary>
    /// Refusing detaches the same two handlers and destroys the gate, leaving the panel closed.
    /// </summary>
    private void OnParentNotAgree()
    {
        parentalGate.onParentAgree -= OnParentAgree;
        parentalGate.onParentNotAgree -= OnParentNotAgree;
        Destroy(parentalGate.gameObject);
    }
}
