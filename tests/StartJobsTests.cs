/*
 * Drives the game's scenes through the test engine: it loads scenes, clicks UI objects by path,
 * advances time, and raises plugin callbacks directly, then checks the current scene, UI text and
 * activity, PlayerPrefs values and the lines the engine printed. The private helpers build on
 * GameTest's Find, Click and Load. ToStart and ToDress walk in from the splash scene and from the
 * drawing scene the way a player would. Each test starts from the fresh engine and singletons the
 * base constructor sets up, and the tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartJobsTests : GameTest
{
    /// <summary>
    /// The splash switches to Start between 1.8 s and 2.1 s, so 2.1 s is past the switch; the extra
    /// step runs Start's own start-up.
    /// </summary>
    static void ToStart()
    {
        Load("startAnimation");
        Engine.Wait(2.1f);
        Engine.Step();
    }

    /// <summary>
    /// Two presses of next leave the drawing scene, and the final step runs the start-up of the
    /// scene it moves to.
    /// </summary>
    static void ToDress()
    {
        Load("drawline");
        Click("Canvas/btn_next");
        Click("Canvas/btn_next");
        Engine.Step();
    }

    /// <summary>
    /// Unlike Printed, this counts matches, for actions that must fire an exact number of times.
    /// </summary>
    static int Count(string text) { return Engine.printed.Count(l => l.Contains(text)); }
    static string Text(string path) { return Find(path).GetComponent<Text>().text; }
    static bool Active(string path) { return Find(path).activeSelf; }
    static AudioSource Music() { return Find("AudioManager/BgMusic").GetComponent<AudioSource>(); }
    /// <summary>
    /// Returns the private field boxed, so Assert.Equal(900f, ...) passes only if the field's type
    /// is float.
    /// </summary>
    static object Field(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
    /// <summary>
    /// Backdates a timestamp with whole-second precision: at 10:00:12.7, Ago(12) gives 10:00:00, so
    /// the elapsed time the game sees is never under the requested seconds.
    /// </summary>
    static string Ago(double seconds) { return DateTime.Now.AddSeconds(-seconds).ToString("yyyy/MM/dd HH:mm:ss"); }
    /// <summary>
    /// Imitates the app losing or regaining focus by sending the message Unity would deliver to
    /// GameManager.
    /// </summary>
    static void Focus(bool on) { Find("GameManager").SendMessage("OnApplicationFocus", on); }
    /// <summary>
    /// Counts every direct Canvas child named Evalute, so a second prompt is counted even though
    /// Find would return only one.
    /// </summary>
    static int Prompts() { return Find("Canvas").transform.Cast<Transform>().Count(t => t.name == "Evalute"); }

    [Fact]
    public void SplashPreparesSettingsChecksPurchasesAndOpensStart()
    {
        Load("startAnimation");
        // The settings panel already holds translated text while it is still inactive.
        Assert.Equal("Play Time (minutes)", Text("GameManager/GameSetting/gametime/txt"));
        Assert.False(Active("GameManager/GameSetting"));
        Assert.Same(Find("GameManager/GameSetting").GetComponent<GameSettingCon>(), GameSettingCon.instance);
        Assert.True(Printed("CheckIAP"));
        Engine.Wait(1.8f);
        Assert.Equal("startAnimation", Engine.currentScene);
        Engine.Wait(0.3f);
        Assert.Equal("Start", Engine.currentScene);
        Assert.NotNull(Find("GameManager/GameSetting"));
        // Reloading the splash keeps the same GameManager, and exactly one exists afterwards.
        GameManager kept = GameManager.instance;
        Load("startAnimation");
        Assert.Same(kept, GameManager.instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameManager>());
        NoExceptions();
    }

    [Fact]
    public void StartShowsLanguageTextsPlaysMusicAndPromptsOnFourthVisit()
    {
        ToStart();
        Assert.Equal("Rate Us", Text("Canvas/btn_evalute/txt_evalute"));
        Assert.Equal("Play Time (minutes)", LanguageManager.instance.GetTargetStr("Play Time"));
        // An unknown key comes back unchanged.
        Assert.Equal("No Such Key", LanguageManager.instance.GetTargetStr("No Such Key"));
        Assert.Equal("logo_English", Find("Canvas/sign").GetComponent<Image>().sprite.name);
        Assert.True(Music().isPlaying);
        Assert.Equal("bgm_ui", Music().clip.name);
        // ToStart's load is the first visit, so these loads make the second and third visits,
        // which show no prompt; the next load is the fourth, where the prompt first appears.
        Load("Start");
        Load("Start");
        Assert.Null(Find("Canvas/Evalute"));
        Load("Start");
        Assert.NotNull(Find("Canvas/Evalute"));
        NoExceptions();
    }

    [Fact]
    public void SettingsPanelShowsAndChangesSettings()
    {
        ToStart();
        // Sound and eye mode are switched off first, so the toggles must show current state rather
        // than defaults.
        AudioPlayer.Instance.OnSound = false;
        GameManager.instance.OpenKeepEyeModel(false);
        Click("Canvas/btn_parent");
        GameObject panel = Find("Canvas/GameSetting");
        Assert.True(panel.activeSelf);
        // Zero offsets mean the panel is stretched to fill the Canvas after being moved there.
        Assert.Equal(Vector2.zero, panel.GetComponent<RectTransform>().offsetMin);
        Assert.Equal(Vector2.zero, panel.GetComponent<RectTransform>().offsetMax);
        Assert.Equal("Settings", Text("Canvas/GameSetting/txt_title"));
        Assert.False(panel.transform.Find("eye").GetComponent<Toggle>().isOn);
        Assert.False(panel.transform.Find("sound").GetComponent<Toggle>().isOn);
        Assert.True(panel.transform.Find("music").GetComponent<Toggle>().isOn);
        Click("Canvas/GameSetting/eye");
        Click("Canvas/GameSetting/sound");
        Click("Canvas/GameSetting/voice");
        Click("Canvas/GameSetting/music");
        // The chosen minutes are stored as seconds: 15 gives 900 and 5 gives 300.
        Click("Canvas/GameSetting/gametime/15");
        Click("Canvas/GameSetting/relaxtime/5");
        Assert.True(GameManager.instance.GetisOpneKeepEyeMode());
        Assert.True(AudioPlayer.Instance.OnSound);
        Assert.False(AudioPlayer.Instance.OnVoice);
        Assert.False(AudioPlayer.Instance.OnBgMusic);
        Assert.False(Music().isPlaying);
        Assert.Equal(900f, Field(GameManager.instance, "GameTime"));
        Assert.Equal(300f, Field(GameManager.instance, "RelaxTime"));
        // Turning music back on restarts playback, not just the flag.
        Click("Canvas/GameSetting/music");
        Assert.True(Music().isPlaying);
        Click("Canvas/GameSetting/btn_close");
        Assert.False(panel.activeSelf);
        // Closing moves the panel back under GameManager, where the splash scene first found it.
        Assert.Same(GameManager.instance.transform, panel.transform.parent);
        NoExceptions();
    }

    [Fact]
    public void RateUsOpensStoreAndReturnAfterTenSecondsMarksRated()
    {
        ToStart();
        Click("Canvas/btn_evalute");
        Assert.True(Printed("OpenURL: market://"));
        // Leaving and returning after more than ten seconds away from the store marks the game as
        // rated.
        Focus(false);
        PlayerPrefs.SetString("intervalTime", Ago(12));
        Focus(true);
        Assert.Equal(1, PlayerPrefs.GetInt("isEvalute"));
        // Eight calls include two multiples of four, yet a rated game shows no prompt.
        for (int i = 0; i < 8; i++) GameData.Instance.isShowEvalute();
        Assert.Equal(0, Prompts());

        // Clears the rated flag and shows the prompt directly; yes opens the store again, and the
        // success callback sets the flag and removes the prompt.
        PlayerPrefs.SetInt("isEvalute", 0);
        LorroFenUIManager.instance.ShowLorroFenEvalute(Find("Canvas").transform);
        Engine.Step();
        Click("Canvas/Evalute/btn_yes");
        Assert.Equal(2, Count("OpenURL: market://"));
        PluginManager.Instance.OnRateusSuccedEvent();
        Engine.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("isEvalute"));
        Assert.Null(Find("Canvas/Evalute"));
        LorroFenUIManager.instance.ShowLorroFenEvalute(Find("Canvas").transform);
        Engine.Step();
        Click("Canvas/Evalute/btn_quit");
        Assert.Null(Find("Canvas/Evalute"));
        NoExceptions();
    }

    [Fact]
    public void FullVersionShopGoesToBillingAndStaysUntilQuit()
    {
        ToStart();
        Click("Canvas/btn_shop");
        Assert.Equal("Full version", Text("Canvas/shop/txt_title"));
        Assert.Equal("No Ads", Text("Canvas/shop/txt_ad"));
        Assert.Equal("Restore", Text("Canvas/shop/btn_restore/txt_restore"));
        Click("Canvas/shop/btn_buy");
        Click("Canvas/shop/btn_restore");
        // Buy and restore only make their billing requests; the shop stays open until quit
        // destroys it.
        Assert.True(Printed("BuyProduct: " + IapManager.FullVersionId));
        Assert.True(Printed("Restore"));
        Assert.True(Active("Canvas/shop"));
        Click("Canvas/shop/btn_quit");
        Assert.Null(Find("Canvas/shop"));
        NoExceptions();
    }

    [Fact]
    public void MenusOpenChoosersAndQuitReturnsHomeWithInterstitial()
    {
        ToStart();
        Click("Canvas/btn_game");
        Assert.Equal("choosegame", Engine.currentScene);
        // A step after each scene change lets the new scene start up before its buttons are
        // clicked; each quit from a chooser shows one homepage interstitial.
        Engine.Step();
        Click("Canvas/btn_quit");
        Assert.Equal("Start", Engine.currentScene);
        Assert.Equal(1, Count("showInterstital: homepage"));
        Engine.Step();
        Click("Canvas/btn_design");
        Assert.Equal("choosedraw", Engine.currentScene);
        Engine.Step();
        Click("Canvas/btn_quit");
        Assert.Equal("Start", Engine.currentScene);
        Assert.Equal(2, Count("showInterstital: homepage"));
        NoExceptions();
    }

    [Fact]
    public void ChooserTabsRememberCategoryAndItemsOpenTracing()
    {
        Load("choosegame");
        Assert.True(Active("Canvas/Game/Bar/food"));
        Assert.True(Active("Canvas/Game/Tab/bg/food/bg"));
        Assert.True(Active("Canvas/Game/Bar/food/AllLock/lock5"));
        Click("Canvas/Game/Tab/bg/animal");
        Assert.True(Active("Canvas/Game/Bar/animal"));
        Assert.False(Active("Canvas/Game/Bar/food"));
        Assert.False(Active("Canvas/Game/Tab/bg/food/bg"));
        Assert.Equal("animal", GameData.Instance.typeName);
        // A reward for a lock hides that lock even while another category is shown.
        PluginManagerAD.Instance.OnAdVideoRewardEvent(Find("Canvas/Game/Bar/food/AllLock/lock5").transform);
        Assert.False(Active("Canvas/Game/Bar/food/AllLock/lock5"));
        // The reloaded chooser reopens the last tab from GameData.typeName.
        Load("choosegame");
        Assert.True(Find("Canvas/Game/Tab/bg/animal").GetComponent<Toggle>().isOn);
        Click("Canvas/Game/Bar/animal/1");
        Assert.Equal("drawline", Engine.currentScene);
        Assert.Equal("1", GameData.Instance.shapeName);
        // The first item pick shows no interstitial and the second shows one, matching
        // ShowChooseAD's sequence below.
        Assert.False(Printed("showInterstital"));
        Load("choosegame");
        Click("Canvas/Game/Bar/animal/1");
        Assert.Equal(1, Count("showInterstital: main"));
        NoExceptions();
    }

    [Fact]
    public void CategoryLockOpensShopWithBillingAndFreePreview()
    {
        Load("choosegame");
        GameObject lockObj = Find("Canvas/Game/Bar/food/AllLock/lock5");
        Click("Canvas/Game/Bar/food/AllLock/lock5");
        Assert.Equal("food", Find("Canvas/shop/main").GetComponent<Image>().sprite.name);
        Assert.Equal("Food", Text("Canvas/shop/txt_title"));
        Assert.Equal("Free Preview", Text("Canvas/shop/ADBtn/txt_ad"));
        Click("Canvas/shop/btn_buy");
        Assert.True(Printed("BuyProduct: IAPID_Food"));
        Assert.True(Active("Canvas/shop"));
        // The reward-ad request records the lock being previewed as currentTrans, so the later
        // reward callback knows which lock to hide; quitting without a reward leaves it locked.
        Click("Canvas/shop/ADBtn");
        Assert.True(Printed("showRewardAd: free"));
        Assert.Same(lockObj.transform, PluginManagerAD.Instance.currentTrans);
        Click("Canvas/shop/btn_quit");
        Assert.Null(Find("Canvas/shop"));
        Assert.True(lockObj.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void AdLockFollowsSwitchAndRewardUnlocksSticker()
    {
        ToDress();
        Click("Canvas/gameIn/Tools/Sticker");
        Assert.False(Active("Canvas/gameIn/BarBox/Sticker/Content/2/lock"));
        Assert.True(Find("Canvas/gameIn/BarBox/Sticker/Content/2").GetComponent<UGUIDrag>().enabled);
        // With the incentive_ad switch set, the reloaded sticker is locked: the lock shows a grey
        // icon (92,92,92), dragging adds no sticker, and clicking the lock or its icon requests no
        // ad.
        IapManager.instance.SetSwitch("incentive_ad");
        Load("drawdress");
        Click("Canvas/gameIn/Tools/Sticker");
        GameObject adLock = Find("Canvas/gameIn/BarBox/Sticker/Content/2/lock");
        UGUIDrag drag = Find("Canvas/gameIn/BarBox/Sticker/Content/2").GetComponent<UGUIDrag>();
        Assert.True(adLock.activeSelf);
        Assert.False(drag.enabled);
        Assert.Equal((Color)new Color32(92, 92, 92, 255), adLock.transform.GetChild(0).GetComponent<Image>().color);
        Engine.Drag(drag.gameObject, new Vector2(960, 600));
        Assert.Equal(0, Find("Game/body/stickers").transform.childCount);
        Click("Canvas/gameIn/BarBox/Sticker/Content/2/lock/icon");
        Click("Canvas/gameIn/BarBox/Sticker/Content/2/lock");
        Assert.False(Printed("showRewardAd"));
        PluginManagerAD.Instance.OnAdVideoRewardEvent(adLock.transform);
        Assert.False(adLock.activeSelf);
        Assert.True(drag.enabled);
        NoExceptions();
    }

    [Fact]
    public void SharePageShowsLastPictureSharesItAndQuitsToChooser()
    {
        ToDress();
        Click("Canvas/btn_next");
        Texture2D shot = ScreenShotCon.instance.GetShotTex();
        Assert.NotNull(shot);
        Assert.Same(shot, Find("Canvas/Share/main/main").GetComponent<Image>().sprite.texture);
        Click("Canvas/Share/btn_share");
        string file = Path.Combine(Application.persistentDataPath, "share.png");
        Assert.True(Printed("ShareToAll: " + file));
        // The shared file holds exactly the PNG encoding of the captured texture.
        Assert.Equal(shot.EncodeToPNG(), File.ReadAllBytes(file));
        Click("Canvas/Share/btn_quit");
        Assert.Equal("choosegame", Engine.currentScene);
        NoExceptions();
    }

    [Fact]
    public void RatingPromptEveryFourthCallOnlyWhileUnratedAndADayAfterLast()
    {
        Load("Start");
        // Loading Start counts as the first call, so the third call here is the fourth, which
        // shows a prompt and stamps EvaluteTime.
        GameData.Instance.isShowEvalute();
        GameData.Instance.isShowEvalute();
        Assert.Equal(0, Prompts());
        GameData.Instance.isShowEvalute();
        Assert.Equal(1, Prompts());
        Assert.True((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("EvaluteTime"))).TotalSeconds < 5);
        // Only 23 hours have passed, so calls 5 to 12 show nothing even at multiples of four.
        PlayerPrefs.SetString("EvaluteTime", Ago(23 * 3600));
        for (int i = 0; i < 8; i++) GameData.Instance.isShowEvalute();
        Assert.Equal(1, Prompts());
        // After more than a day, calls 13 to 15 show nothing and call 16 prompts, because both the
        // count and the day must allow it.
        PlayerPrefs.SetString("EvaluteTime", Ago(25 * 3600));
        for (int i = 0; i < 3; i++) GameData.Instance.isShowEvalute();
        Assert.Equal(1, Prompts());
        GameData.Instance.isShowEvalute();
        Assert.Equal(2, Prompts());
        PlayerPrefs.SetString("EvaluteTime", Ago(48 * 3600));
        // Once rated, no prompt appears even after 48 hours.
        PlayerPrefs.SetInt("isEvalute", 1);
        for (int i = 0; i < 8; i++) GameData.Instance.isShowEvalute();
        Assert.Equal(2, Prompts());
    }

    [Fact]
    public void ChooseAdEverySecondCallAndThreeTimeAdEveryThird()
    {
        // Running totals show ShowChooseAD's ad on its second and fourth calls.
        int[] choose = Enumerable.Range(0, 4).Select(_ => { GameData.Instance.ShowChooseAD(); return Count("showInterstital: main"); }).ToArray();
        Assert.Equal(new[] { 0, 1, 1, 2 }, choose);
        // Clearing printed lines restarts the count, so IsshowThreeTimeAD's ads appear on its
        // third and sixth calls.
        Engine.printed.Clear();
        int[] three = Enumerable.Range(0, 6).Select(_ => { GameData.Instance.IsshowThreeTimeAD(); return Count("showInterstital: main"); }).ToArray();
        Assert.Equal(new[] { 0, 0, 1, 1, 1, 2 }, three);
    }

    [Fact]
    public void ReturningFocusMarksRatedOnlyAfterLeavingToRateForTenSeconds()
    {
        Load("startAnimation");
        PlayerPrefs.SetString("intervalTime", Ago(60));
        // Regaining focus does not mark the game rated until SetisShowEvalute has armed the check.
        Focus(true);
        Assert.Equal(0, PlayerPrefs.GetInt("isEvalute"));
        GameManager.instance.SetisShowEvalute();
        Focus(true);
        PlayerPrefs.SetString("intervalTime", Ago(8));
        Focus(false);
        Focus(true);
        Assert.Equal(0, PlayerPrefs.GetInt("isEvalute"));
        // Ten seconds away (at least ten, after Ago's rounding down) marks the game rated.
        PlayerPrefs.SetString("intervalTime", Ago(10));
        Focus(true);
        Assert.Equal(1, PlayerPrefs.GetInt("isEvalute"));
        PlayerPrefs.SetInt("isEvalute", 0);
        // After clearing the flag, regaining focus again does not set it back.
        Focus(true);
        Assert.Equal(0, PlayerPrefs.GetInt("isEvalute"));
    }

    [Fact]
    public void PurchaseRefreshesChooserLocksAndFullVersionUnlocksAll()
    {
        Load("choosedraw");
        string lockPath = "Canvas/Game/Bar/food/AllLock/lock3";
        Assert.True(Active(lockPath));
        // Buying another category leaves the food lock in place; only the matching purchase,
        // followed by the success event, hides it.
        IapManager.instance.MarkPurchased("IAPID_Animal");
        PluginManager.Instance.OnPurchaseSuccessEvent("IAPID_Animal");
        Assert.True(Active(lockPath));
        IapManager.instance.MarkPurchased("IAPID_Food");
        PluginManager.Instance.OnPurchaseSuccessEvent("IAPID_Food");
        Assert.False(Active(lockPath));

        PlayerPrefs.DeleteAll();
        Load("choosegame");
        Assert.True(Active("Canvas/Game/Bar/food/AllLock/lock5"));
        // The full version hides a category lock that has no purchase of its own.
        IapManager.instance.MarkPurchased(IapManager.FullVersionId);
        PluginManager.Instance.OnPurchaseSuccessEvent(IapManager.FullVersionId);
        Assert.False(Active("Canvas/Game/Bar/food/AllLock/lock5"));
        NoExceptions();
    }

    [Fact]
    public void PurchaseOrRestoreSuccessClosesFullVersionShop()
    {
        ToStart();
        Click("Canvas/btn_shop");
        GameObject shop = Find("Canvas/shop");
        // A purchase success hides the open shop at once and removes it by the next step; a
        // restore success does the same.
        PluginManager.Instance.OnPurchaseSuccessEvent(IapManager.FullVersionId);
        Assert.False(shop.activeSelf);
        Engine.Step();
        Assert.Null(Find("Canvas/shop"));
        Click("Canvas/btn_shop");
        PluginManager.Instance.OnRestoreSuccessEvent(IapManager.FullVersionId);
        Engine.Step();
        Assert.Null(Find("Canvas/shop"));
        // With no shop open, both callbacks must still raise no exception.
        PluginManager.Instance.OnPurchaseSuccessEvent?.Invoke(IapManager.FullVersionId);
        PluginManager.Instance.OnRestoreSuccessEvent?.Invoke(IapManager.FullVersionId);
        Engine.Step();
        NoExceptions();
    }
}
