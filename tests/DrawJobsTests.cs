/*
 * Runs the drawing game end to end through the stub engine. Each test loads a scene with the
 * inherited Load helper and drives it with Engine.Step, Engine.Wait, Engine.Mouse, Engine.Touch,
 * Engine.Drag or Click. It then asserts on objects found by path, canvas pixels, audio sources,
 * player prefs and printed log lines. The static helpers at the top turn screen positions into
 * frame-by-frame input and read the painted canvas textures back. Screen points are in pixels with
 * Mid at the centre, and the assertions expect 100 screen pixels per world unit at the starting
 * camera size 5.4. For example, Mid + (100, 50) puts the sparkle at world x 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bones2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrawJobsTests : GameTest
{
    /// <summary>
    /// Screen centre in pixels; in the trace and dress-up scenes the assertions expect a stroke
    /// through it to paint colour-canvas pixel (365, 365), the middle of the 730-pixel-wide canvas.
    /// </summary>
    internal static readonly Vector2 Mid = new Vector2(960, 540);
    /// <summary>
    /// Crayon and pencil strokes land on ColorCanvas and Twinkle strokes on TexCanvas, as the
    /// dress-up test checks.
    /// </summary>
    internal const string ColorCanvas = "Game/scribbleNode/ScribbleColorCanvas", TexCanvas = "Game/scribbleNode/ScribbleTextureCanvas";
    internal static Texture2D Canvas(string path) { return Find(path).GetComponent<SpriteRenderer>().sprite.texture; }
    internal static Color Px(string path, int x, int y) { return Canvas(path).GetPixel(x, y); }
    /// <summary>
    /// Counts pixels whose alpha is above 0.01, so 0 means an untouched canvas; the whole texture
    /// is read on every call.
    /// </summary>
    internal static int Painted(string path) { return Canvas(path).GetPixels().Count(c => c.a > 0.01f); }
    /// <summary>
    /// Presses at six evenly spaced points from x0 to x1 on row y, stepping a frame after each,
    /// then releases at x1 and steps once more. The default samples are x = 860, 900, 940, 980,
    /// 1020, 1060: a 200-pixel stroke that the assertions expect to cover canvas columns 265 to 465
    /// around the centre pixel 365.
    /// </summary>
    internal static void Stroke(float y, float x0 = 860, float x1 = 1060)
    {
        for (int i = 0; i <= 5; i++) { Engine.Mouse(true, new Vector2(x0 + (x1 - x0) * i / 5, y)); Engine.Step(); }
        Engine.Mouse(false, new Vector2(x1, y)); Engine.Step();
    }
    /// <summary>
    /// Puts a blank 730 by 730 line sprite into GameData before loading drawdress, the same size
    /// the trace test sees carried over, so dress-up can start without tracing first; the extra
    /// Step runs the scene's first frame.
    /// </summary>
    internal static void LoadDress()
    {
        Texture2D t = new Texture2D(730, 730);
        GameData.Instance.lineSprite = Sprite.Create(t, new Rect(0, 0, 730, 730), new Vector2(0.5f, 0.5f));
        Load("drawdress");
        Engine.Step();
    }
    static Transform CanvasT { get { return Find("Canvas").transform; } }
    static List<Transform> Children(Transform t, string name) { return t.Cast<Transform>().Where(c => c.name == name).ToList(); }
    /// <summary>
    /// Takes the last AudioSource under the AudioManager whose object name and loop flag both
    /// match; Last throws when none does, so a missing source fails the test at this call.
    /// </summary>
    static AudioSource Source(string name, bool loop = false)
    {
        return AudioManager.Instance.GetComponentsInChildren<AudioSource>().Last(s => s.gameObject.name == name && s.loop == loop);
    }

    [Fact]
    public void TracingDrawsClearsAndOpensDressUp()
    {
        // drawTip is preset to 3 here and in the one-finger test;
        // DrawingTipShowsOnFirstThreeVisits, which leaves it unset, sees the tip only on visits
        // one to three.
        PlayerPrefs.SetInt("drawTip", 3);
        Load("drawline");
        Engine.Step();
        Assert.Equal("bgm_game1", Source("BgMusic", true).clip.name);
        Assert.Equal(0, Painted(ColorCanvas));
        // A centre stroke must leave a dark, opaque mark at (365, 365) and nothing at (365, 600),
        // 235 rows away.
        Stroke(540);
        Color drawn = Px(ColorCanvas, 365, 365);
        Assert.True(drawn.a > 0.9f && drawn.r < 0.1f);
        Assert.Equal(0f, Px(ColorCanvas, 365, 600).a);
        Click("Canvas/btn_clear");
        Assert.Equal(0, Painted(ColorCanvas));
        Stroke(540);
        Sprite first = Find("Game/body/line").GetComponent<SpriteRenderer>().sprite;
        // The first btn_next swaps the line sprite for the traced drawing but stays in drawline;
        // only the second press moves on to drawdress.
        Click("Canvas/btn_next");
        Assert.NotSame(first, Find("Game/body/line").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("drawline", Engine.currentScene);
        Click("Canvas/btn_next");
        Assert.Equal("drawdress", Engine.currentScene);
        Engine.Step();
        // The traced sprite reaches dress-up through GameData: 730 wide, design scale 1, still
        // dark at its centre pixel, and shown as the body line.
        Texture2D line = GameData.Instance.lineSprite.texture;
        Assert.Equal(730, line.width);
        Assert.Equal(1f, GameData.Instance.designScale);
        Assert.True(line.GetPixel(365, 365).a > 0.9f && line.GetPixel(365, 365).r < 0.1f);
        Assert.Same(GameData.Instance.lineSprite, Find("Game/body/line").GetComponent<SpriteRenderer>().sprite);
        NoExceptions();
    }

    [Fact]
    public void DressUpPaintsPlacesStickersSavesAndQuits()
    {
        LoadDress();
        Click("Canvas/gameIn/Tools/Crayon");
        Assert.True(Find("Canvas/gameIn/BarBox/Crayon").activeSelf);
        // Choosing Crayon opens its colour bar, and blue then colours the strokes below.
        Click("Canvas/gameIn/BarBox/Crayon/blue");
        // Pressing starts the sparkle particles under the pointer. A 100-pixel move shifts it one
        // world unit, so Mid maps to x 0 and Mid + (100, 50) to x 1. Releasing stops the
        // particles.
        Engine.Mouse(true, Mid); Engine.Step();
        Transform sparkle = Find("Game/drawPartical").transform;
        Assert.True(sparkle.gameObject.activeSelf && sparkle.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(0f, sparkle.position.x, 2);
        Engine.Mouse(true, Mid + new Vector2(100, 50)); Engine.Step();
        Assert.Equal(1f, sparkle.position.x, 2);
        Engine.Mouse(false, Mid); Engine.Step();
        Assert.False(sparkle.GetComponent<ParticleSystem>().isPlaying);
        Stroke(540);
        Color blue = Px(ColorCanvas, 365, 365);
        Assert.True(blue.b > 0.8f && blue.r < 0.1f);
        Click("Canvas/gameIn/Tools/Pencil");
        // Row 440 is 100 pixels below Mid, so the pencil paints canvas row 265 (365 − 100),
        // starting at column 265.
        Stroke(440);
        Assert.True(Px(ColorCanvas, 265, 265).a > 0.9f);
        Click("Canvas/gameIn/Tools/Twinkle");
        // The Twinkle stroke over row 540 leaves the colour canvas transparent at (265, 365), the
        // left end of the blue crayon line, and marks the texture canvas at the centre.
        Stroke(540);
        Assert.Equal(0f, Px(ColorCanvas, 265, 365).a);
        Assert.True(Px(TexCanvas, 365, 365).a > 0.5f);
        Click("Canvas/gameIn/Tools/Sticker");
        Transform stickers = Find("Game/body/stickers").transform;
        GameObject item = Find("Canvas/gameIn/BarBox/Sticker/Content/1");
        Vector3 home = item.transform.position;
        // Dropping sticker 1 at 100 pixels right of Mid places one copy under Game/body/stickers
        // at world x 1, named after its sprite, while the bar item returns to where it started.
        Engine.Drag(item, Mid + new Vector2(100, 0));
        Assert.Equal(1, stickers.childCount);
        Transform placed = stickers.GetChild(0);
        Assert.Equal(1f, placed.position.x, 2);
        Assert.Equal("1", placed.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(home, item.transform.position);
        // A drop at (300, 540), 660 pixels left of centre, adds no second sticker.
        Engine.Drag(item, new Vector2(300, 540));
        Assert.Equal(1, stickers.childCount);
        string dir = Application.persistentDataPath;
        Directory.CreateDirectory(dir);
        // Files present before saving are excluded, so only a PNG written by this btn_next press,
        // named with 14 digits, satisfies the check; the share panel must also open and no sound
        // lookup may fail.
        string[] before = Directory.GetFiles(dir, "*.png");
        Click("Canvas/btn_next");
        Assert.Contains(Directory.GetFiles(dir, "*.png").Except(before), f => System.Text.RegularExpressions.Regex.IsMatch(Path.GetFileName(f), @"^\d{14}\.png$"));
        Assert.NotNull(Find("Canvas/Share"));
        Assert.False(Printed("Sound not found"));
        NoExceptions();
        Click("Canvas/btn_quit");
        Assert.Equal("Start", Engine.currentScene);
    }

    [Fact]
    public void PictureColouringLoadsArtLaterAndQuitsToChooser()
    {
        Load("drawgame");
        ScribblePainter p = Find(ColorCanvas).GetComponent<ScribblePainter>();
        // The picture's mask and line sprite are empty straight after loading and arrive within
        // 0.1 s, so these checks must straddle Engine.Wait.
        Assert.True(p.maskTexture == null && Find("Game/body/line").GetComponent<SpriteRenderer>().sprite == null);
        Engine.Wait(0.1f);
        Assert.Same(Resources.Load<Texture2D>("Image/Game/food/2"), p.maskTexture);
        Assert.Equal("2", Find("Game/body/line").GetComponent<SpriteRenderer>().sprite.name);
        // The 566-pixel canvas spans 5.66 world units at 100 pixels a unit, and LeftBottom sits at
        // half of that, x = −2.83.
        Assert.Equal(-2.83f, Find("Game/LeftBottom").transform.localPosition.x, 2);
        Assert.Equal(566, Canvas(ColorCanvas).width);
        // A 900-pixel stroke across the picture paints red at column 283 (half of 566) on row 340,
        // leaves row 600 white and column 5 transparent.
        Stroke(540, 500, 1400);
        Color red = Px(ColorCanvas, 283, 340);
        Assert.True(red.r > 0.8f && red.g < 0.1f && red.a > 0.9f);
        Assert.Equal(Color.white, Px(ColorCanvas, 283, 600));
        Assert.Equal(0, Px(ColorCanvas, 5, 340).a);
        NoExceptions();
        // Quitting a picture returns to choosedraw, not Start.
        Click("Canvas/btn_quit");
        Assert.Equal("choosedraw", Engine.currentScene);
    }

    [Fact]
    public void DrawingTipShowsOnFirstThreeVisits()
    {
        // Preferences survive each Load, so every Load counts as one more visit: the tip shows on
        // visits one to three and is hidden on the fourth. On the first visit a click swaps the
        // hand hints and the tip closes between 1.5 s and 2.5 s later. On the second visit two
        // clicks close it at once.
        Load("drawline");
        GameObject tip = Find("Canvas/tip");
        Assert.True(tip.activeSelf);
        Click("Canvas/tip");
        Assert.True(Find("Canvas/tip/main/hand").activeSelf && !Find("Canvas/tip/hand").activeSelf);
        Engine.Wait(1.5f);
        Assert.True(tip.activeSelf);
        Engine.Wait(1f);
        Assert.False(tip.activeSelf);
        Load("drawline");
        Click("Canvas/tip");
        Click("Canvas/tip");
        Assert.False(Find("Canvas/tip").activeSelf);
        Load("drawline");
        Assert.True(Find("Canvas/tip").activeSelf);
        Load("drawline");
        Assert.False(Find("Canvas/tip").activeSelf);
    }

    [Fact]
    public void EyeRestBreakCountsDownThenEndsAndIsOffInSettings()
    {
        Load("startAnimation");
        // Waiting 2.2 s lets startAnimation hand over to Start, as the analytics test also
        // asserts. With a game time of 1 and a relax time of 2, the page is absent at 0.9 s and
        // appears by 1.2 s reading 0:02. It shows 0:01 a second later and is gone 1.1 s after
        // that.
        Engine.Wait(2.2f);
        GameManager.instance.SetGameTime(1);
        GameManager.instance.SetRelaxTime(2);
        Engine.Wait(0.9f);
        Assert.Null(Find("Canvas/RelaxPage"));
        Engine.Wait(0.3f);
        Assert.Equal("0:02", Find("Canvas/RelaxPage/txt_time").GetComponent<Text>().text);
        Engine.Wait(1f);
        Assert.Equal("0:01", Find("Canvas/RelaxPage/txt_time").GetComponent<Text>().text);
        Engine.Wait(1.1f);
        Assert.Null(Find("Canvas/RelaxPage"));
        // Switching eye mode off in the parent settings keeps the page away for two more seconds.
        Click("Canvas/btn_parent");
        Click("Canvas/GameSetting/eye");
        Assert.False(GameManager.instance.GetisOpneKeepEyeMode());
        Engine.Wait(2f);
        Assert.Null(Find("Canvas/RelaxPage"));
        NoExceptions();
    }

    [Fact]
    public void MoreGamesListsBundledGamesAndCyclesIcon()
    {
        // With the cached list file removed, the panel lists three games in order game1 to game3,
        // and the second cell is checked field by field.
        File.Delete(Path.Combine(Application.persistentDataPath, "more_googleplay.txt"));
        Load("Start");
        Transform content = Find("Canvas/More/more/Rect/Content_h").transform;
        Assert.Equal(new[] { "game1", "game2", "game3" }, content.Cast<Transform>().Select(t => t.name));
        Transform cell = content.GetChild(1);
        Assert.Equal("Animal Puzzle", cell.Find("txt_info").GetComponent<Text>().text);
        Assert.Equal("Download", cell.Find("bg_download/txt_download").GetComponent<Text>().text);
        Assert.Equal("game2", cell.Find("bg_icon").GetComponent<Image>().sprite.name);
        Assert.Equal("game2", cell.Find("bg_game").GetComponent<Image>().sprite.name);
        // The More icon starts as space and advances one game per wait of 3.1 s: game2, then
        // game3. A cell's download button prints the game's store id, and closing the panel prints
        // ShowBanner.
        Image icon = Find("Canvas/More/btn_more").GetComponent<Image>();
        Assert.Equal("space", icon.sprite.name);
        Click("Canvas/More/btn_more");
        Assert.True(Find("Canvas/More/more").activeSelf);
        Engine.Click(cell.Find("btn_more").gameObject);
        Assert.True(Printed("com.example.animalpuzzle"));
        Engine.Wait(3.1f);
        Assert.Equal("game2", icon.sprite.name);
        Engine.Wait(3.1f);
        Assert.Equal("game3", icon.sprite.name);
        Click("Canvas/More/more/btn_quit");
        Assert.False(Find("Canvas/More/more").activeSelf);
        Assert.True(Printed("ShowBanner"));
        NoExceptions();
    }

    [Fact]
    public void MessagesShowInTurnAndQuitCloses()
    {
        Load("Start");
        // Seven calls give seven message pages under Canvas. The pictures cycle through six
        // sprites, so the seventh repeats computer1. Quitting the first page removes only that
        // page.
        for (int i = 0; i < 7; i++) UIManager.instance.showMessage(CanvasT);
        List<Transform> pages = Children(CanvasT, "message");
        Assert.Equal(7, pages.Count);
        Assert.Equal("Great drawing! Keep going!", pages[0].Find("txt").GetComponent<Text>().text);
        Assert.Equal(new[] { "computer1", "computer2", "computer3", "computer4", "computer5", "computer6", "computer1" },
            pages.Select(p => p.Find("main").GetComponent<Image>().sprite.name));
        Engine.Click(pages[0].Find("btn_quit").gameObject);
        Assert.Equal(6, Children(CanvasT, "message").Count);
        NoExceptions();
    }

    [Fact]
    public void AudioPlaysAndStopsBySwitch()
    {
        AudioPlayer ap = AudioPlayer.Instance;
        ap.PlayBgMusic("bgm_game1");
        AudioSource bg = Source("BgMusic", true);
        Assert.True(bg.isPlaying);
        // With background music off, PlayBgMusic stays silent, but the newest clip is kept and
        // starts when music is switched back on.
        ap.OnBgMusic = false;
        Assert.False(bg.isPlaying);
        ap.PlayBgMusic("bgm_game2");
        Assert.False(bg.isPlaying);
        ap.OnBgMusic = true;
        Assert.True(bg.isPlaying);
        Assert.Equal("bgm_game2", bg.clip.name);
        ap.PlaySound("button");
        AudioSource fx = Source("Sound/Effect/button");
        Assert.True(fx.isPlaying);
        ap.StopSound("button");
        Assert.False(fx.isPlaying);
        // With sounds off, neither PlaySound nor a looping PlayMusic plays, and no looping source
        // for the effect is created.
        ap.OnSound = false;
        ap.PlaySound("button");
        ap.PlayMusic("button", 1, true, true);
        Assert.False(fx.isPlaying);
        Assert.DoesNotContain(AudioManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.loop && s.gameObject.name == "Sound/Effect/button");
        ap.OnSound = true;
        ap.PlayMusic("button", 1, true, true);
        AudioSource music = Source("Sound/Effect/button", true);
        Assert.True(music.isPlaying);
        ap.StopMusicByPath("button");
        Assert.False(music.isPlaying);
        // PlayVoice uses the English folder by default. The French request is checked only through
        // its printed path. With voices off, no source under Sound/Voice is left playing.
        ap.PlayVoice("glitter");
        Assert.True(Source("Sound/Voice/English/glitter").isPlaying);
        ap.PlayVoice("hi", "French");
        Assert.True(Printed("Sound/Voice/French/hi"));
        ap.StopVoice("glitter");
        ap.OnVoice = false;
        ap.PlayVoice("blue");
        ap.PlayEnglishVoice("yellow");
        Assert.DoesNotContain(AudioManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.gameObject.name.StartsWith("Sound/Voice"));
    }

    [Fact]
    public void PopUpsOpenOverCanvasReuseAndLockInput()
    {
        Load("Start");
        UIManager ui = UIManager.instance;
        Transform c = CanvasT;
        // ShowParentalGate hands back one gate parented to the given canvas. A second
        // ShowGameSetting leaves a single settings page, moved to the last sibling so it draws
        // over the rest.
        ParentalGate gate = ui.ShowParentalGate(c);
        Assert.Same(gate, ui.ShowParentalGate(c));
        Assert.Same(c, gate.transform.parent);
        ui.ShowGameSetting(c);
        ui.ShowGameSetting(c);
        Assert.Single(c.GetComponentsInChildren<GameSettingCon>());
        Assert.Equal(c.childCount - 1, c.GetComponentInChildren<GameSettingCon>().transform.GetSiblingIndex());
        // The gold page is reused and refreshed: 7 coins show 7, and after 2 more the same single
        // page shows 9.
        GameData.Instance.AddGoldNum(7);
        ui.ShowGoldPage(c);
        Assert.Equal("7", Find("Canvas/gold/txt_goldnum").GetComponent<Text>().text);
        GameData.Instance.AddGoldNum(2);
        ui.ShowGoldPage(c);
        Assert.Single(Children(c, "gold"));
        Assert.Equal("9", Find("Canvas/gold/txt_goldnum").GetComponent<Text>().text);
        // Coin and rating pages are reused too, while Lock and shop pages stack: two calls give
        // two children each.
        Assert.Same(ui.ShowCoin(c), ui.ShowCoin(c));
        Assert.Same(ui.ShowEvalute(c), ui.ShowEvalute(c));
        ui.ShowLockPage(c);
        ui.ShowLockPage(c);
        Assert.Equal(2, Children(c, "Lock").Count);
        ui.ShowMainShopPage(c);
        ui.ShowShopPage(c, null);
        Assert.Equal(2, Children(c, "shop").Count);
        LorroFenUIManager lf = LorroFenUIManager.instance;
        lf.ShowExchangePage(c); lf.ShowAboutPage(c); lf.ShowADPage(c); lf.ShowUnlockPage(c);
        foreach (string n in new[] { "UI_Exchange", "AboutUs", "ADTip", "evaluteUnlock" }) Assert.Single(Children(c, n));
        foreach (GameObject g in new[] { lf.ShowShop1(c), lf.ShowShop2(c), lf.ShowShop3(c) }) Assert.Same(c, g.transform.parent);
        // The level-up effect plays all its particle systems and has hidden itself by 2.1 s.
        GameObject lv = ui.ShowLevelUpInCanvas(c).Find("LevelUp2").gameObject;
        Assert.True(lv.activeSelf && lv.GetComponentsInChildren<ParticleSystem>().All(p => p.isPlaying));
        Engine.Wait(2.1f);
        Assert.False(lv.activeSelf);
        Assert.Equal(new Vector3(1, 2, 0), ui.showSingleCoin(new Vector3(1, 2, 0), c).position);
        ui.ShowParticle3D(c, new Vector3(1, 2, 0), "Particle/Prefab/boomstar");
        Assert.Contains(c.GetComponentsInChildren<ParticleSystem>(), p => p.isPlaying && p.transform.localPosition == new Vector3(1, 2, 0));
        // GetScreenSize is worked out once: at camera size 5.4 it is 10.8 high (2 × 5.4) and 19.2
        // wide (10.8 × 16 / 9). After orthographicSize becomes 2, the same value still comes back.
        Vector2 size = ui.GetScreenSize();
        Camera.main.orthographicSize = 2;
        Assert.Equal((19.2f, 10.8f), ((float)Math.Round(size.x, 2), (float)Math.Round(size.y, 2)));
        Assert.Equal(size, ui.GetScreenSize());
        // While locked, a click on btn_game only prints Input is locked and the scene stays Start.
        // After unlocking, a frame is stepped before the click loads choosegame.
        ui.LockScreen();
        Engine.Wait(0.05f);
        Click("Canvas/btn_game");
        Assert.True(Printed("Input is locked"));
        Assert.Equal("Start", Engine.currentScene);
        ui.UnlockScreen();
        Engine.Step();
        Click("Canvas/btn_game");
        Assert.Equal("choosegame", Engine.currentScene);
        NoExceptions();
    }

    [Fact]
    public void ParentalGateAgreesOnlyOnRightAnswer()
    {
        Load("Start");
        ParentalGate gate = UIManager.instance.ShowParentalGate(CanvasT);
        int agree = 0, not = 0;
        gate.onParentAgree += () => agree++;
        gate.onParentNotAgree += () => not++;
        // Tokens 0 and 2 of the question are the factors, with the middle token skipped. For a
        // question starting 3 × 4, ab is {3, 4} and the right button is the one reading 12.
        int[] ab = gate.transform.Find("txt_question").GetComponent<Text>().text.Split(' ').Take(3).Where((s, i) => i != 1).Select(int.Parse).ToArray();
        List<Transform> btns = Enumerable.Range(0, 3).Select(i => gate.transform.Find("btn" + i)).ToList();
        Transform right = btns.Single(b => b.Find("txt").GetComponent<Text>().text == (ab[0] * ab[1]).ToString());
        // A wrong answer raises onParentNotAgree, the right one onParentAgree, and closing counts
        // as not agreeing.
        Engine.Click(btns.First(b => b != right).gameObject);
        Assert.Equal((0, 1), (agree, not));
        Engine.Click(right.gameObject);
        Assert.Equal((1, 1), (agree, not));
        Engine.Click(gate.transform.Find("btn_close").gameObject);
        Assert.Equal((1, 2), (agree, not));
        NoExceptions();
    }

    [Fact]
    public void CameraZoomsAndPansWithinLimitsAfterPinch()
    {
        LoadDress();
        Camera cam = Camera.main;
        // The layer scaler runs only briefly after loading: it is enabled at first and off after
        // 0.15 s.
        Assert.True(Find("Game").GetComponent<Native2DLayerScaler>().enabled);
        Engine.Wait(0.15f);
        Assert.False(Find("Game").GetComponent<Native2DLayerScaler>().enabled);
        // Three frames of fingers 10 pixels apart leave the camera at its starting size 5.4, so
        // beginning a pinch does not zoom.
        Engine.Touch(Mid, Mid + new Vector2(0, 10)); Engine.Step();
        Engine.Touch(Mid, Mid + new Vector2(0, 10)); Engine.Step();
        Engine.Touch(Mid, Mid + new Vector2(0, 10)); Engine.Step();
        Assert.Equal(5.4f, cam.orthographicSize, 3);
        // Each span puts the fingers 2 × s pixels apart around Mid. The recorded sizes stay
        // between 1.5 and 5: the 4000-pixel spread stops at 1.5, and closing back to 200 pixels
        // gives 5, not the starting 5.4.
        float[] spans = { 100, 500, 2000, 100, 400 };
        List<float> sizes = new List<float>();
        foreach (float s in spans)
        {
            Engine.Touch(Mid - new Vector2(0, s), Mid + new Vector2(0, s)); Engine.Step();
            sizes.Add(cam.orthographicSize);
        }
        Assert.Equal(new[] { 5f, 3.4f, 1.5f, 5f, 3.8f }, sizes.Select(v => (float)Math.Round(v, 2)));
        // The lower pinch finger stays down alone at Mid − (0, 400) and moves left 100 pixels a
        // frame for 20 frames, 2000 pixels in all. The camera stops at x ≈ 1.42 (0.8 × 16 / 9),
        // with y still 0.
        Engine.Touch(Mid - new Vector2(0, 400)); Engine.Step();
        for (int i = 1; i <= 20; i++) { Engine.Touch(Mid - new Vector2(100 * i, 400)); Engine.Step(); }
        Assert.Equal(0.8f * 16f / 9f, cam.transform.position.x, 2);
        Assert.Equal(0f, cam.transform.position.y, 2);
        // After all fingers lift, a three-finger touch followed by one finger leaves x at that
        // limit.
        Engine.Touch(); Engine.Step(); Engine.Step();
        Engine.Touch(Mid, Mid + new Vector2(0, 10), Mid + new Vector2(0, 20)); Engine.Step();
        Engine.Touch(Mid); Engine.Step(); Engine.Step();
        Assert.Equal(0.8f * 16f / 9f, cam.transform.position.x, 2);
        Engine.Touch(); Engine.Step();
        NoExceptions();
    }

    [Fact]
    public void PartSlidersScaleParts()
    {
        LoadDress();
        // Slider values 0.25 and 0.5 give scales of 1 and 5 on the two test parts.
        Find("Canvas/slider_color").GetComponent<Slider>().value = 0.25f;
        Find("Canvas/slider_texture").GetComponent<Slider>().value = 0.5f;
        Assert.Equal(Vector3.one, Find("Game/scribbleNode/ScribbleColorTest").transform.localScale);
        Assert.Equal(Vector3.one * 5, Find("Game/scribbleNode/ScribbleTextureTest").transform.localScale);
    }

    [Fact]
    public void AnimationEndReportsClipNameOncePerLoop()
    {
        // Builds a rig in code: dragon holds tail and body, and only body has an Animator, with
        // one 0.5 s clip. After one frame the AnimationEventUtil on dragon has put exactly one
        // event on the clip. A util on body then reports the clip name once per loop: nothing at
        // 0.4 s, jump by 0.6 s, and a second report 0.5 s later.
        AnimationClip clip = new AnimationClip { name = "jump", length = 0.5f };
        GameObject dragon = new GameObject("dragon"), tail = new GameObject("tail"), go = new GameObject("body");
        tail.transform.SetParent(dragon.transform);
        go.transform.SetParent(dragon.transform);
        tail.AddComponent<Armature>();
        go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { clip } };
        go.AddComponent<Armature>();
        dragon.AddComponent<AnimationEventUtil>();
        Engine.Step();
        Assert.Single(clip.events);
        List<string> ends = new List<string>();
        go.AddComponent<AnimationEventUtil>().onAnimationEnd = e => ends.Add(e.stringParameter);
        Engine.Wait(0.4f);
        Assert.Empty(ends);
        Engine.Wait(0.2f);
        Assert.Equal(new[] { "jump" }, ends);
        Engine.Wait(0.5f);
        Assert.Equal(2, ends.Count);
    }

    [Fact]
    public void AnalyticsLifeCycleReportsAndSurvivesSceneLoad()
    {
        Load("startAnimation");
        // The callback object outlives the switch from startAnimation to Start, and reloading
        // startAnimation adds no second one. Pause true, pause false and quit must print the
        // pause, resume and kill-process lines in that order.
        GameObject cb = Find("UmengCallBack");
        cb.SendMessage("OnApplicationPause", true);
        cb.SendMessage("OnApplicationPause", false);
        Engine.Wait(2.2f);
        Assert.Equal("Start", Engine.currentScene);
        Assert.Same(cb, Find("UmengCallBack"));
        Load("startAnimation");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<UmengAndroidLifeCycleCallBack>());
        cb.SendMessage("OnApplicationQuit");
        Assert.Equal(new[] { "Umeng.Analytics.onPause", "Umeng.Analytics.onResume", "Umeng.Analytics.onKillProcess" },
            Engine.printed.Where(l => l.StartsWith("Umeng")));
    }

    [Fact]
    public void CoinsAddUpAndRightSoundIsOneOfThree()
    {
        // The gold total is written to the goldnum preference as it grows: 5 + 3 reads back as 8
        // both ways.
        GameData.Instance.AddGoldNum(5);
        GameData.Instance.AddGoldNum(3);
        Assert.Equal(8, GameData.Instance.GetGoldNum());
        Assert.Equal(8, PlayerPrefs.GetInt("goldnum"));
        // If the three names are equally likely, 200 draws miss one of them with odds near 3 ×
        // (2/3)^200.
        HashSet<string> seen = new HashSet<string>(Enumerable.Range(0, 200).Select(_ => GameData.Instance.GetRandomRightSound()));
        Assert.Equal(new[] { "right1", "right2", "right3" }, seen.OrderBy(s => s));
    }

    [Fact]
    public void TriggersAndHoverReachHandlers()
    {
        // a is a trigger box at the origin and b a default 1 × 1 box at x 5, so they start apart.
        // Moving b onto a gives enter on the first frame and stay on the second, and moving it
        // back gives exit. OnCollisionEnter2D is sent by hand, since the stub physics step raises
        // only trigger messages.
        GameObject a = new GameObject("a"), b = new GameObject("b");
        a.AddComponent<BoxCollider2D>().isTrigger = true;
        Collider2D bc = b.AddComponent<BoxCollider2D>();
        b.transform.position = new Vector3(5, 0, 0);
        TriggerEvent te = a.AddComponent<TriggerEvent>();
        List<string> log = new List<string>();
        te.onTriggerEnter2D = (t, c) => log.Add("enter " + c.name);
        te.onTriggerStay2D = (t, c) => log.Add("stay");
        te.onTriggerExit2D = (t, c) => log.Add("exit " + c.name);
        te.onCollisionEnter2D = (t, c) => log.Add("hit " + c.gameObject.name);
        Engine.Step();
        b.transform.position = Vector3.zero; Engine.Step(); Engine.Step();
        b.transform.position = new Vector3(5, 0, 0); Engine.Step();
        a.SendMessage("OnCollisionEnter2D", new Collision2D { collider = bc });
        Assert.Equal(new[] { "enter b", "stay", "exit b", "hit b" }, log);
        UGUIDragerCheck check = new GameObject("sticker").AddComponent<UGUIDragerCheck>();
        Engine.Step();
        List<string> hover = new List<string>();
        // Hover callbacks receive the collider's object name and the dragged object, here sticker.
        check.onHover = (t, p, n) => hover.Add("in " + n + " " + p.name);
        check.onHoverOut = (t, p, n) => hover.Add("out " + n);
        check.SendMessage("OnHover", new[] { bc });
        check.SendMessage("OnHoverOut");
        Assert.Equal(new[] { "in b sticker", "out b" }, hover);
    }

    /// <summary>
    /// Like Stroke, but between any two points: six pressed samples at 0, 1/5, … 1 of the way, a
    /// frame after each, then a release at the end point.
    /// </summary>
    static void MouseDrag(Vector2 from, Vector2 to)
    {
        for (int i = 0; i <= 5; i++) { Engine.Mouse(true, Vector2.Lerp(from, to, i / 5f)); Engine.Step(); }
        Engine.Mouse(false, to); Engine.Step();
    }

    [Fact]
    public void BreakPeriodRestartsOnNewLengthAndStopsWhenOff()
    {
        Load("Start");
        // A fresh GameManager on its own object. Calling SetGameTime(1) again at 0.8 s restarts
        // the period, so there is no page at 1.3 s. With eye mode off, 3 s pass without a page.
        // Switching it back on restarts the count: no page at 0.8 s, and one by 1.2 s.
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.SetGameTime(1);
        Engine.Wait(0.8f);
        gm.SetGameTime(1);
        Engine.Wait(0.5f);
        Assert.Null(Find("Canvas/RelaxPage"));
        gm.OpenKeepEyeModel(false);
        Engine.Wait(3f);
        Assert.Null(Find("Canvas/RelaxPage"));
        gm.OpenKeepEyeModel(true);
        Engine.Wait(0.8f);
        Assert.Null(Find("Canvas/RelaxPage"));
        Engine.Wait(0.4f);
        Assert.NotNull(Find("Canvas/RelaxPage"));
    }

    [Fact]
    public void OneFingerAfterPinchDoesNotDrawUntilAllFingersLift()
    {
        PlayerPrefs.SetInt("drawTip", 3);
        // In both drawing scenes, the finger left down after a two-finger touch draws nothing,
        // even across 200 pixels. Only after every finger lifts does a new one-finger stroke
        // paint. Its second sample, Mid + (40, 0), lands on canvas column 405 (365 + 40).
        foreach (string scene in new[] { "drawline", "drawdress" })
        {
            if (scene == "drawdress") LoadDress(); else { Load(scene); Engine.Step(); }
            Engine.Touch(Mid, Mid + new Vector2(0, 200)); Engine.Step(); Engine.Step();
            Engine.Touch(Mid); Engine.Step();
            for (int i = 1; i <= 5; i++) { Engine.Touch(Mid + new Vector2(40 * i, 0)); Engine.Step(); }
            Assert.True(Painted(ColorCanvas) == 0, scene);
            Engine.Touch(); Engine.Step(); Engine.Step();
            for (int i = 0; i <= 5; i++) { Engine.Touch(Mid + new Vector2(40 * i, 0)); Engine.Step(); }
            Engine.Touch(); Engine.Step();
            Assert.True(Px(ColorCanvas, 405, 365).a > 0.9f, scene);
        }
    }

    [Fact]
    public void HoverOutReportsEachHeldColliderOnce()
    {
        UGUIDragerCheck check = new GameObject("sticker").AddComponent<UGUIDragerCheck>();
        Collider2D a = new GameObject("a").AddComponent<BoxCollider2D>(), b = new GameObject("b").AddComponent<BoxCollider2D>();
        Engine.Step();
        List<string> outs = new List<string>();
        check.onHoverOut = (t, p, n) => outs.Add(n);
        // Hover out reports each held collider once, in the order given. A second hover out with
        // nothing held adds nothing, and a later hover over b alone reports only b.
        check.SendMessage("OnHover", new[] { a, b });
        check.SendMessage("OnHoverOut");
        check.SendMessage("OnHoverOut");
        Assert.Equal(new[] { "a", "b" }, outs);
        check.SendMessage("OnHover", new[] { b });
        check.SendMessage("OnHoverOut");
        Assert.Equal(new[] { "a", "b", "b" }, outs);
    }

    [Fact]
    public void PlacedStickerMovesOnlyInStickerModeAndGoesWhenLeftOffPicture()
    {
        LoadDress();
        // In crayon mode a 150-pixel drag over the sticker leaves it at x 0. In sticker mode the
        // same drag moves it to x 1.5, still inside the picture. A further 600-pixel drag takes it
        // off the picture and destroys it. The == null check works because the stub's equality
        // treats destroyed objects as null.
        Click("Canvas/gameIn/Tools/Sticker");
        Engine.Drag(Find("Canvas/gameIn/BarBox/Sticker/Content/1"), Mid);
        Transform sticker = Find("Game/body/stickers").transform.GetChild(0);
        Click("Canvas/gameIn/Tools/Crayon");
        MouseDrag(Mid, Mid + new Vector2(150, 0));
        Assert.Equal(0f, sticker.position.x, 2);
        Click("Canvas/gameIn/Tools/Sticker");
        MouseDrag(Mid, Mid + new Vector2(150, 0));
        Assert.Equal(1.5f, sticker.position.x, 2);
        Assert.True(sticker != null && sticker.GetComponent<Sticker>().isInPattern);
        MouseDrag(Mid + new Vector2(150, 0), Mid + new Vector2(750, 0));
        Assert.True(sticker == null);
        Assert.Equal(0, Find("Game/body/stickers").transform.childCount);
        NoExceptions();
    }

    [Fact]
    public void VoicesCutEachOtherWhileEffectsOverlapAndDelaysWait()
    {
        AudioManager am = AudioManager.Instance;
        const string a = "Sound/Effect/button", b = "Sound/BgMusic/bgm_ui";
        // With the last argument false, starting b stops a, while with true, a plays alongside b.
        // A 0.5 s delay keeps a silent at 0.4 s and playing by 0.6 s.
        am.PlaySoundEffect(a, 1, 0, false);
        am.PlaySoundEffect(b, 1, 0, false);
        Assert.False(Source(a).isPlaying);
        Assert.True(Source(b).isPlaying);
        am.PlaySoundEffect(a, 1, 0, true);
        Assert.True(Source(a).isPlaying && Source(b).isPlaying);
        am.StopSoundEffect(a);
        am.PlaySoundEffect(a, 1, 0.5f, true);
        Engine.Wait(0.4f);
        Assert.False(Source(a).isPlaying);
        Engine.Wait(0.2f);
        Assert.True(Source(a).isPlaying);
        // An unknown path has length 0, while a real effect has a positive length.
        Assert.Equal(0f, am.GetSoundLength("Sound/Effect/none"));
        Assert.True(am.GetSoundLength(a) > 0);
    }

    [Fact]
    public void GateAlwaysOffersExactlyOneRightAnswer()
    {
        Load("Start");
        ParentalGate gate = UIManager.instance.ShowParentalGate(Find("Canvas").transform);
        // Over 40 refreshes, exactly one of the three distinct, positive answers must equal the
        // product of the factors.
        for (int n = 0; n < 40; n++)
        {
            gate.RefreshText();
            int[] ab = gate.transform.Find("txt_question").GetComponent<Text>().text.Split(' ').Where((s, i) => i == 0 || i == 2).Select(int.Parse).ToArray();
            int[] answers = Enumerable.Range(0, 3).Select(i => int.Parse(gate.transform.Find("btn" + i + "/txt").GetComponent<Text>().text)).ToArray();
            Assert.Single(answers, x => x == ab[0] * ab[1]);
            Assert.True(answers.Distinct().Count() == 3 && answers.All(x => x > 0));
        }
    }

    [Fact]
    public void PinchOverUiDoesNotZoomAndOneFingerAloneDoesNotPan()
    {
        LoadDress();
        Camera cam = Camera.main;
        // One finger moving 80 pixels with no pinch before it leaves the camera unpanned. A pinch
        // whose first finger starts on the tool bar at (100, 840) and spreads 400 pixels does not
        // zoom, and the camera stays at (0, 0, −10).
        for (int i = 0; i < 5; i++) { Engine.Touch(Mid + new Vector2(20 * i, 0)); Engine.Step(); }
        Engine.Touch(); Engine.Step();
        Vector2 tool = new Vector2(100, 840);
        Engine.Touch(tool, Mid); Engine.Step();
        Engine.Touch(tool + new Vector2(0, 10), Mid + new Vector2(0, 400)); Engine.Step();
        Assert.Equal(5.4f, cam.orthographicSize, 3);
        Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
        Engine.Touch(); Engine.Step();
    }
}
