/*
 * Runs an eye-rest cycle from Update. Play time accumulates up to GameTime, then a RelaxPage
 * overlay counts down RelaxTime, and both timers reset. Separately, it records when the rating
 * link was opened. On a later return of focus at least ten seconds after that, it sets the
 * isEvalute flag that stops GameData's rating prompt. All lengths are in seconds, since they
 * accumulate Time.deltaTime.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Persistent manager for eye-rest breaks and rating completion. The first instance to wake stays;
/// a later copy, from loading its scene again, is destroyed.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    private string currentTransport = string.Empty;	//当前选择的环保交通

    private bool isKeepEyeMode = true;				//保护视力模式默认开启
    private float GameTime = 60 * 60;				//保护视力游戏时间，一个小时
    private float RelaxTime = 2 * 60;				//休息时间	两分钟
    private float gametimer;
    private float relaxtimer;
    private float adtimer;

    public bool isDebug = true;
    private bool isshowAd = true;

    private bool isshowEvalute = false;
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;

        DontDestroyOnLoad(this);
    }

    void Start()
    {

    }
    GameObject relaxG;
    void Update()
    {
        if (isKeepEyeMode)
        {
            if(gametimer < GameTime)
            {
                gametimer += Time.deltaTime;
            }
            else
            {
                // The page is looked up by path every frame. The first frame past GameTime creates
                // it; later frames pass it the remaining seconds, so after 30 s of rest it
                // receives 90.
                if (!GameObject.Find("Canvas/RelaxPage"))
                {
                    relaxG = Resources.Load("UIPrefab/RelaxPage") as GameObject;
                    relaxG = Instantiate(relaxG, Vector3.zero, Quaternion.identity) as GameObject;
                    relaxG.name = "RelaxPage";
                    // The page is parented after it is created, so its scale is reset and its
                    // offsets are zeroed to fill the canvas.
                    relaxG.transform.SetParent(GameObject.Find("Canvas").transform);
                    relaxG.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                    relaxG.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                    relaxG.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                    relaxG.transform.localScale = new Vector3(1,1,1);
                }
                else
                {
                    GameObject.Find("Canvas/RelaxPage").GetComponent<UI_relaxpage>().SetTime(RelaxTime - relaxtimer);
                }
                if (relaxtimer < RelaxTime)
                {
                    relaxtimer += Time.deltaTime;
                }
                else
                {
                    // RelaxTime is reached: the page is removed and both timers restart, so play
                    // time counts again from zero.
                    Destroy(GameObject.Find("Canvas/RelaxPage").gameObject);
                    gametimer = 0f;
                    relaxtimer = 0f;
                }
            }
        }
    }
    public void SetisShowad(bool tempad)
    {
        isshowAd = tempad;
    }
    /// <summary>
    /// gametimer is reset, so the new length applies from now rather than on top of time already
    /// played.
    /// </summary>
    public void SetGameTime(int time)
    {
        GameTime = time;
        gametimer = 0f;
    }
    public void SetRelaxTime(int time)
    {
        RelaxTime = time;
        relaxtimer = 0f;
    }
    public void OpenKeepEyeModel(bool isopen)
    {
        // Both timers restart on every toggle, so reopening the mode begins a fresh play period.
        isKeepEyeMode = isopen;
        gametimer = 0f;
        relaxtimer = 0f;
    }
    public bool GetisOpneKeepEyeMode()
    {
        return isKeepEyeMode;
    }
    public float GetrelaxTimer()
    {
        return relaxtimer;
    }
    void OnDestroy()
    {
	
    }

    public void SetisShowEvalute()
    {
        // OnApplicationFocus reads this timestamp back to measure how long the player was away.
        PlayerPrefs.SetString("intervalTime", System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
        isshowEvalute = true;
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            DateTime dtNow;
            // With no valid timestamp, SetisShowEvalute has not run, so there is nothing to check.
            if (!DateTime.TryParse(PlayerPrefs.GetString("intervalTime"), out dtNow))
                return;
            if (isshowEvalute)
            {
                DateTime timeNow = DateTime.Now;
                DateTime timeBefore = Convert.ToDateTime(PlayerPrefs.GetString("intervalTime"));

                // Under ten seconds the flag stays set, so a later return of focus can still
                // complete it.
                if ((timeNow - timeBefore).TotalSeconds >= 10)
                {
                    PlayerPrefs.SetInt("isEvalute", 1);
                    isshowEvalute = false;
                }
            }
        }
    }
}
