/*
 * Holds shared game state in a lazily created instance: the current draw and shape selections, a
 * gold balance kept in PlayerPrefs, and counters that pace the rating prompt and interstitial ads.
 * The counters live only in memory and reset when the app restarts, while gold and the prompt
 * timestamp persist.
 */
using UnityEngine;
using System;

public class GameData
{
    private static GameData _instance;
    public static GameData Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new GameData();
            }
            return _instance;
        }
    }

    public GameData() { }
    public string typeName = "food";
    public string shapeName = "4";

    public string Drawtype = "food";
    public string DrawName = "2";

    public iapType currentIapType;
    public enum iapType
    {
        IAPID_Food,
        IAPID_Animal,
        IAPID_Plant,
        IAPID_People,
        IAPID_Life,
    }

    public int PersonPosNum = 0;
    public void AddGoldNum(int num)
    {
        // A missing key reads as 0. A negative num subtracts, with no lower bound.
        int gold = PlayerPrefs.GetInt("goldnum");
        gold += num;
        PlayerPrefs.SetInt("goldnum", gold);
    }

    public int GetGoldNum()
    {
        return PlayerPrefs.GetInt("goldnum");
    }

    #region  计时显示评价页面
    int GameTime = 0;

    public void isShowEvalute()
    {

        // Only calls made while unrated and at least a day after the last prompt are counted.
        // Calls 1 to 3 raise GameTime to 3; call 4 shows the page and stores the time, which
        // blocks prompting for the next day.
        if(PlayerPrefs.GetInt("isEvalute") == 0 && CalculateTime(PlayerPrefs.GetString("EvaluteTime")))
        {
            if (GameTime > 2)
            {
                GameTime = 0;
                LorroFenUIManager.instance.ShowLorroFenEvalute(GameObject.Find("Canvas").transform);
                PlayerPrefs.SetString("EvaluteTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            else
            {
                ++GameTime;
            }
        }
    }

    bool CalculateTime(string time)
    {
        DateTime dtNow;
        // An empty or unparseable stored time counts as due. TimeSpan.Days truncates, so a gap of
        // 23 hours gives 0 and returns false.
        if (time == string.Empty || !DateTime.TryParse(time, out dtNow))
            return true;
        else
        {
            if ((DateTime.Now - Convert.ToDateTime(time)).Days < 1)
                return false;
            else
                return true;
        }

    }

    #endregion

    #region  获得随机答对声音

    public string GetRandomRightSound()
    {
        string[] right = new string[] { "right1", "right2", "right3" };
        return right[UnityEngine.Random.Range(0, right.Length)];
    }
    #endregion

    #region 每三次弹广告
    int threeTimeAd = 0;
    public void  IsshowThreeTimeAD()
    {
        // Calls 1 and 2 only count; call 3 shows an interstitial and resets, so every third call
        // shows one.
        if(threeTimeAd < 2)
        {
            threeTimeAd++;
        }
        else
        {
            threeTimeAd = 0;
            ADManager.instance.showInterstital("main");

        }
    }

    public float designScale;

    public Sprite lineSprite;

    int ADTime = 0;
    public void ShowChooseAD()
    {
        // Alternates, so every second call shows an interstitial.
        if(ADTime < 1)
        {
            ADTime++;
        }
        else
        {
            ADTime = 0;
            ADManager.instance.showInterstital("main");
        }
    }
    #endregion
}
