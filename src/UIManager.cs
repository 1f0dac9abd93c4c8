/*
 * Provides one long-lived UIManager that loads UI and effect prefabs from Resources, creates them
 * under a caller's canvas or parent, and positions them. Most panels are stretched to fill their
 * parent by zeroing their RectTransform offsets. Prefabs are cached in static fields after the
 * first load. The parental gate, settings, gold, coin and evaluate panels also keep one static
 * instance, which later calls reuse until it is destroyed; every other Show method creates a new
 * object on each call. The class also blocks UI input by disabling the scene's EventSystem, defers
 * scene loads through ScheduleManager, and measures the camera's visible world area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
    /// <summary>
    /// True only for a UIManager placed in a scene; the instance getter clears it on the object it
    /// creates itself.
    /// </summary>
    private bool isAwakeInit = true;
    /// <summary>
    /// -1 means not measured yet; GetScreenSize fills both fields on its first call and returns the
    /// stored values after that.
    /// </summary>
    private float screenWidth = -1;
    private float screenHeight = -1;
    public static readonly float LevelUpTime = 2f;  //显示level Up时间
    public static readonly float PeriodUpTime = 2f;  //显示
    /// <summary>
    /// Static caches are shared by every UIManager and survive scene loads. Once its object has
    /// been destroyed, an instance field compares equal to null, so the next Show call creates a
    /// new one.
    /// </summary>
    private static GameObject parentalGatePrefab = null;
    private static GameObject parentalGate = null;
    private static GameObject settingPrefab = null;
    private static GameObject settingInst = null;
    private static GameObject releaxPrefab = null;
    private static GameObject goldPrefab = null;
    private static GameObject gold = null;
    private static GameObject coinPrefab = null;
    private static GameObject coin = null;
    private static GameObject evalutePrefab = null;
    private static GameObject evalute = null;
    private static GameObject lockPrefab = null;
    private static GameObject mainshopPrefab = null;
    private static GameObject shopPrefab = null;
    private static GameObject singleCoinPrefab = null;
    private static GameObject messagePrefab = null;
    private static GameObject sharePrefab = null;
    private static UIManager _instance = null;
    public static UIManager instance {
        get
        {
            if (_instance == null)
            {
                // AddComponent runs Awake at once on this active object, so Awake still sees
                // isAwakeInit as true here, before the next line clears it.
                _instance = new GameObject { name = "UIManager" }.AddComponent<UIManager>();
                _instance.isAwakeInit = false;
            }
            return _instance;
        }
    }

    void Awake()
    {
        // A UIManager placed in a scene becomes the shared instance and is kept across scene
        // loads. A second placed one replaces the reference but is not destroyed.
        if (isAwakeInit)
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;
        }
    }

    /// <summary>
    /// Index of the last message popup shown, cycled through 1 to 6 by showMessage; it starts at 0,
    /// so the first popup uses 1.
    /// </summary>
    private int messageNum;
    /// <summary>
    /// 打开新场景
    /// </summary>
    /// <param name="sceneName"></param>
    /// <param name="delayTime">场景加载延迟时间</param>
    private void OpenScene(string sceneName, float delayTime = 0, bool syncOpen=false)
    {
        
    }
    
    /// <summary>
    /// 锁屏
    /// </summary>
    /// <param name="unlockTime">unlockTime &lt;= 0 一直锁定, 需要另外调用解锁; &gt; 0 time秒后解锁</param>
    public void LockScreen(float unlockTime = -1)
    {
        // Example: LockScreen(1.5f) disables input after about 0.01 s and enables it again about
        // 1.5 s after that. With the default -1, the screen stays locked until UnlockScreen is
        // called.
        StartCoroutine(LockScreenCoroutine(unlockTime));
    }

    /// <summary>
    /// 解除屏幕锁
    /// </summary>
    public void UnlockScreen()
    {
        StartCoroutine(UnlockScreenCoroutine(0));
    }

    
    public IEnumerator LockScreenCoroutine(float unlockTime)
    {
        //防止同阵内的操作被取消
        yield return new WaitForSeconds(0.01f);

        // Needs an active GameObject named exactly "EventSystem"; if none exists, Find returns
        // null and the GetComponent call throws.
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;

        if (unlockTime > 0)
        {
            // Runs as a separate coroutine, so the lock coroutine ends now and the unlock timer
            // keeps running on this long-lived object.
            StartCoroutine(UnlockScreenCoroutine(unlockTime));
        }
    }

    public IEnumerator UnlockScreenCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        var eventSys = GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>();
        // Turning it off and then on means the EventSystem always ends up enabled, whatever state
        // it was in, and its disable and enable callbacks both run.
        eventSys.enabled = false;
        eventSys.enabled = true;
        
    }
    

    /// <summary>
    /// 删除所有子孩子
    /// </summary>
    /// <param name="transform"></param>
    public static void DestroyChildren(Transform transform)
    {
        if (transform == null)
        {
            return;
        }
        // Destroy is deferred to the end of the frame, so the children stay in the hierarchy while
        // this loop walks over them.
        foreach (Transform child in transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    public void BackGameSelectScene(float delay = 0)
    {
        // The load goes through ScheduleManager so that it can be delayed by delay seconds; the
        // scene changes when the scheduled action fires, not when this method returns.
        ScheduleManager.Schedule(() =>
        {
            SceneManager.LoadScene("");

        }, delay, false, 1);
    }
    

    public void GoHomeScene(float delay = 0)
    {
        ScheduleManager.Schedule(() =>
        {
            SceneManager.LoadScene("Home");

        }, delay, false, 1);
    }

    public void ShowParticle(Transform parent, Vector3 pos, string path) {
        // The prefab is loaded from Resources on every call; path is a Resources-relative path,
        // and each call leaves a new particle object under parent.
        Transform particle = GameObject.Instantiate(Resources.Load<GameObject>(path)).transform;
        // Setting parent keeps the world transform, so the next line sets the position relative to
        // parent instead.
        particle.parent = parent;
        particle.localPosition = pos;
        Particle2DSystem particle2DSystem = particle.GetComponent<Particle2DSystem>();
        // Prefabs that play on awake have already started when they were instantiated; only the
        // others need an explicit Play.
        if (!particle2DSystem.playOnAwake) {
            particle2DSystem.Play();
        }
    }

    public void ShowParticle3D(Transform parent, Vector3 pos, string path) {
        Transform particle = GameObject.Instantiate(Resources.Load<GameObject>(path)).transform;
        particle.parent = parent;
        particle.localPosition = pos;
        // The scale is reset because the parent assignment above keeps world scale, which would
        // otherwise shrink or grow the effect with parent's scale.
        particle.localScale = Vector3.one;
        // This includes a ParticleSystem on the root itself, so both single-system and nested
        // effects start.
        var particles = particle.GetComponentsInChildren<ParticleSystem>();
        for (var i = 0; i < particles.Length; i++) {
            if (!particles[i].playOnAwake) {
	            particles[i].Play();
            }
        }
    }

    // Retrun Parental Setting UI
    public ParentalGate ShowParentalGate(Transform canvas) {
        // With a null canvas, nothing is created or moved, and the existing gate's component is
        // returned as it is.
        if (canvas != null)
        {
            if (parentalGatePrefab == null)
            {
                parentalGatePrefab = Resources.Load<GameObject>("UIPrefab/ParentalGate"); //创建Prefabs
            }

            if (parentalGate == null)
            {
                parentalGate = GameObject.Instantiate(parentalGatePrefab); //创建产品实例
            }

            parentalGate.SetActive(true);
            // Refreshes the gate's text each time it is shown, including when an existing instance
            // is reused.
            parentalGate.GetComponent<ParentalGate>().RefreshText();
            parentalGate.transform.SetParent(canvas);
            parentalGate.transform.localScale = Vector3.one;
            // Zero offsets pin each edge to its anchor, so with the prefab's anchors the panel
            // follows the canvas size instead of the prefab's authored size.
            parentalGate.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            parentalGate.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
        return parentalGate.GetComponent<ParentalGate>();
    }

    // Normal Setting
    public void ShowGameSetting(Transform canvas, bool normalSetting = true) {
        if (canvas != null)
        {
            if (settingPrefab == null)
            {
                settingPrefab = Resources.Load<GameObject>("Prefabs/GameSetting/GameSetting"); //创建Prefabs
            }

            if (settingInst == null)
            {
                settingInst = GameObject.Instantiate(settingPrefab); //创建产品实例
            }

            settingInst.SetActive(true);
            settingInst.transform.SetParent(canvas);
            settingInst.transform.localScale = Vector3.one;
            settingInst.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            settingInst.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            // Moving it to last sibling makes it draw above the canvas's other children, even when
            // an existing instance is reused.
            settingInst.transform.SetAsLastSibling();
        }
    }

    public GameObject ShowReleax(Transform canvas) {
        if (canvas != null) {
            if (releaxPrefab == null) {
                releaxPrefab = Resources.Load<GameObject>("Prefabs/Releax/Releax"); //创建Prefabs
            }
            // Unlike the settings panel, a new instance is made on each call; the caller gets it
            // back and owns it.
            GameObject releax = GameObject.Instantiate(releaxPrefab);
            releax.SetActive(true);
            releax.transform.SetParent(canvas);
            releax.transform.localScale = Vector3.one;
            releax.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            releax.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            return releax;
        }
        return null;
    }
    
    public Vector2 GetScreenSize() {
        // The cached size is returned without checking whether the camera or resolution has
        // changed since it was measured.
        if (screenWidth >= 0 && screenHeight >= 0) {
            return new Vector2(screenWidth, screenHeight);
        }
        float minX, maxX, minY, maxY;
        // Viewport (1,1) at a depth equal to the camera's distance from z = 0 gives the top-right
        // corner of the view on that plane.
        Vector3 targetPos = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Mathf.Abs(Camera.main.transform.position.z)));
        // The left and bottom edges mirror the top-right corner around the camera's position.
        // Example: with the camera at (0,0,-10) and the corner at (8.9,5,0), minX is -8.9 and minY
        // is -5, giving a size of 17.8 by 10.
        minX = Camera.main.transform.position.x - (targetPos.x - Camera.main.transform.position.x);
        maxX = targetPos.x;
        maxY = targetPos.y;
        minY = Camera.main.transform.position.y - (targetPos.y - Camera.main.transform.position.y);

        screenWidth = maxX - minX;
        screenHeight = maxY - minY;

        return new Vector2(screenWidth, screenHeight);
    }

    //展示LevelUp2
    public Transform ShowLevelUp(Transform parentT,Vector3 pos)
    {
        // A new instance is made on each call; it needs a child named "LevelUp2" that carries a
        // LevelUp2 component, and the caller owns the returned transform.
        Transform levelupT = GameObject.Instantiate(Resources.Load<Transform>("LevelUp2/levelup"));
        levelupT.parent = parentT;
        levelupT.localScale = Vector3.one;
        // pos is a world position, applied after parenting, unlike ShowParticle, which uses a
        // local position.
        levelupT.position = pos;
        levelupT.Find("LevelUp2").GetComponent<LevelUp2>().ShowLevelUp();
        return levelupT;
    }

    //展示LevelUp2
    public Transform ShowLevelUpInCanvas(Transform parentT)
    {
        Transform levelupT = GameObject.Instantiate(Resources.Load<Transform>("LevelUp2/levelup"));
        levelupT.parent = parentT;
        levelupT.localScale = Vector3.one;
        // Instead of taking a position, this variant stretches the level-up object over its
        // parent, like the other canvas panels.
        levelupT.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        levelupT.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        levelupT.Find("LevelUp2").GetComponent<LevelUp2>().ShowLevelUp();
        return levelupT;
    }

    public void ShowGoldPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (goldPrefab == null)
            {
                goldPrefab = Resources.Load<GameObject>("UIPrefab/gold"); //创建Prefabs
            }

            // Setup happens only when the panel is created. A later call with a different canvas
            // does not move the existing panel; it only refreshes the number.
            if (gold == null)
            {
                gold = GameObject.Instantiate(goldPrefab);
                // The prefab's anchored position is read before reparenting, so that it can be put
                // back with z flattened to 0.
                Vector2 vec = gold.GetComponent<RectTransform>().anchoredPosition;
                gold.name = "gold";
                gold.SetActive(true);
                gold.transform.SetParent(canvas);
                gold.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
                gold.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(vec.x, vec.y, 0);
                // Shows the stored "goldnum" value; PlayerPrefs.GetInt gives 0 when that key has
                // never been saved.
                gold.transform.Find("txt_goldnum").GetComponent<Text>().text = PlayerPrefs.GetInt("goldnum").ToString();
            }
            else
            {
                gold.transform.Find("txt_goldnum").GetComponent<Text>().text = PlayerPrefs.GetInt("goldnum").ToString();
            }
        }
    }

    public GameObject ShowCoin(Transform canvas)
    {
        if (canvas != null)
        {
            if (coinPrefab == null)
            {
                coinPrefab = Resources.Load<GameObject>("UIPrefab/coin"); //创建Prefabs
            }

            if (coin == null)
            {
                coin = GameObject.Instantiate(coinPrefab);
                coin.name = "coin";
                coin.SetActive(true);
                coin.transform.SetParent(canvas);
                coin.transform.localScale = Vector3.one;
                coin.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                coin.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                coin.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            }
            
        }
        // Returns the existing coin panel even when canvas is null, and null if no coin panel has
        // been created yet.
        return coin;
    }

    public GameObject ShowEvalute(Transform canvas)
    {
        if (canvas != null)
        {
            if (evalutePrefab == null)
            {
                evalutePrefab = Resources.Load<GameObject>("UIPrefab/Evalute"); //创建Prefabs
            }

            if (evalute == null)
            {
                evalute = GameObject.Instantiate(evalutePrefab);
                evalute.name = "Evalute";
                
                evalute.SetActive(true);
                evalute.transform.SetParent(canvas);
                evalute.transform.localScale = Vector3.one;
                evalute.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                evalute.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                evalute.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            }

        }
        // Like ShowCoin, this returns the one shared panel, or null if canvas was null before any
        // panel was made.
        return evalute;
    }

    public void ShowLockPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (lockPrefab == null)
            {
                lockPrefab = Resources.Load<GameObject>("UIPrefab/UI_lock"); //创建Prefabs
            }

            // Each call adds another lock page, even if one is already on this canvas.
            var lockInst = GameObject.Instantiate(lockPrefab);
            lockInst.name = "Lock";
            lockInst.SetActive(true);
            lockInst.transform.SetParent(canvas);
            lockInst.transform.localScale = Vector3.one;
            lockInst.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            lockInst.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            lockInst.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    public void RandomGenerateDrgon(Transform parent, string Path) {
        GameObject drgonInst;
        // The integer overload of Random.Range excludes its maximum, so num is 1, 2 or 3 with
        // equal chance.
        int num = Random.Range(1, 4);
        if (num == 1)
        {
            drgonInst = Resources.Load<GameObject>("drgonPrefab/" + Path + "/boydrgon");
        }
        else if (num == 2)
        {
            drgonInst = Resources.Load<GameObject>("drgonPrefab/" + Path + "/girldrgon");
        }
        else
        {
            drgonInst = Resources.Load<GameObject>("drgonPrefab/" + Path + "/greendrgon");
        }
        // The same variable first holds the prefab from Resources and then the new instance.
        drgonInst = GameObject.Instantiate(drgonInst);
        drgonInst.name = "drgon";
        // The anchored position is read before SetParent so that the prefab's authored placement
        // is kept, with z set to 0.
        Vector2 vec = drgonInst.GetComponent<RectTransform>().anchoredPosition;
        drgonInst.transform.SetParent(parent);
        drgonInst.transform.localScale = Vector3.one;
        drgonInst.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(vec.x, vec.y, 0);
    }

    public void GenerateDrgon(Transform parent, string Path, string name)
    {
        // The prefab is taken from drgonPrefab/<Path>/<name>; the new object is always named
        // "drgon", whichever prefab was loaded.
        GameObject drgonInst = Resources.Load<GameObject>("drgonPrefab/" + Path + "/"+ name);
        
        drgonInst = GameObject.Instantiate(drgonInst);
        drgonInst.name = "drgon";
        Vector2 vec = drgonInst.GetComponent<RectTransform>().anchoredPosition;
        drgonInst.transform.SetParent(parent);
        drgonInst.transform.localScale = Vector3.one;
        drgonInst.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(vec.x, vec.y, 0);
    }

    public void ShowMainShopPage(Transform canvas)
    {
        if (canvas != null)
        {
            if (mainshopPrefab == null)
            {
                mainshopPrefab = Resources.Load<GameObject>("UIPrefab/UI_mainshop"); //创建Prefabs
            }

            // A new shop is created on each call, so repeated calls stack shop panels on the
            // canvas.
            GameObject mainshop = GameObject.Instantiate(mainshopPrefab);
            mainshop.name = "shop";
            mainshop.SetActive(true);
            mainshop.transform.SetParent(canvas);
            mainshop.transform.localScale = Vector3.one;
            mainshop.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            mainshop.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            mainshop.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        }
    }

    
    public void ShowShopPage(Transform canvas, Transform trans)
    {
        if (canvas != null)
        {
            if (shopPrefab == null)
            {
                shopPrefab = Resources.Load<GameObject>("UIPrefab/UI_shop"); //创建Prefabs
            }

            GameObject shop = GameObject.Instantiate(shopPrefab);
            shop.name = "shop";
            shop.SetActive(true);
            shop.transform.SetParent(canvas);
            shop.transform.localScale = Vector3.one;
            shop.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            shop.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            shop.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            // trans is handed to the shop panel as LockTrans; ADBtnClick passes it on to
            // PluginManagerAD before the reward ad is shown.
            shop.GetComponent<UI_shop>().LockTrans = trans;
        }
    }
    
    /// <summary>
    /// Unlike most Show methods, this one has no null check on canvas, and it returns the new
    /// transform for the caller to animate or destroy.
    /// </summary>
    public Transform showSingleCoin(Vector3 pos,Transform canvas)
    {
        if (singleCoinPrefab == null)
        {
            singleCoinPrefab = Resources.Load<GameObject>("UIPrefab/singleCoin"); //创建Prefabs
        }
        GameObject coin = GameObject.Instantiate(singleCoinPrefab);
        coin.name = "coin";
        coin.SetActive(true);
        coin.transform.SetParent(canvas);
        coin.transform.localScale = Vector3.one;
        // pos is a world position, applied after parenting; the next two lines keep the resulting
        // x and y but flatten the anchored z to 0.
        coin.transform.position = pos;
        Vector2 vec = coin.transform.GetComponent<RectTransform>().anchoredPosition;
        coin.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(vec.x, vec.y, 0);
        return coin.transform;
    }

    public void showMessage(Transform canvas)
    {
        // Wraps after 6, so successive calls pass 1, 2, 3, 4, 5, 6, 1, … to SetTxt.
        if (messageNum == 6)
        {
            messageNum = 1;
        }
        else
        {
            messageNum += 1;
        }

        if (messagePrefab == null)
        {
            messagePrefab = Resources.Load<GameObject>("UIPrefab/UI_message"); //创建Prefabs
        }
        GameObject message = GameObject.Instantiate(messagePrefab);
        message.name = "message";
        message.SetActive(true);
        message.transform.SetParent(canvas);
        message.transform.localScale = Vector3.one;
        message.transform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        message.transform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        message.GetComponent<UI_message>().SetTxt(messageNum);
    }

    public void showSharepage(Transform canvas)
    {
        
        if (sharePrefab == null)
        {
            sharePrefab = Resources.Load<GameObject>("UIPrefab/UI_share"); //创建Prefabs
        }
        // A new share panel is created on each call, stretched over canvas like the other panels.
        GameObject share = GameObject.Instantiate(sharePrefab);
        share.name = "Share";
        share.SetActive(true);
        share.transform.SetParent(canvas);
        share.transform.localScale = Vector3.one;
        share.transform.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        share.transform.GetComponent<RectTransform>().offsetMin = Vector2.zero;
    }
}
