/*
 * Checks ad calls, pooled effects, camera pan and zoom, save triggers, delayed calls, HUD drawing,
 * config lookups, the away timer and the purchase consume callback. Most tests act straight on the
 * shared scene of the "scene" collection and put back any field they change. The ad and save tests
 * instead run a GameSession and read its printed output. Printed captures console output during a
 * direct call, which is how the interstitial and reset checks see what the game prints without a
 * session.
 */
using System.Text.RegularExpressions;
using Bazaar.Data;
using Bazaar.Poolakey.Callbacks;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Dalsaza.SpecialData;

/// <summary>Ad mediation, effects, camera and the tools the game rests on.</summary>
[Collection("scene")]
public class ToolsTests
{
    /// <summary>
    /// Kept so tests can send input commands such as drag and pinch to the shared scene.
    /// </summary>
    readonly SceneFixture scene;
    public ToolsTests(SceneFixture fixture) => scene = fixture;

    /// <summary>What the game prints while the action runs.</summary>
    static string Printed(Action action)
    {
        var before = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        // The previous writer is restored in finally, so an action that throws does not leave the
        // console redirected for later tests.
        try { action(); } finally { Console.SetOut(before); }
        return text.ToString();
    }

    [Fact]
    public void Ads_banner_once_at_start_native_billboard_rewarded_video_interstitial_and_hide_banner()
    {
        using var game = new GameSession(GameSession.NewDataDir());
        string s = game.First;
        // The banner is requested exactly once at start.
        Assert.Single(Regex.Matches(s, "RequestBannerAd bottom_banner"));
        Assert.Contains("ShowBannerAd banner-2 at Bottom: impression", s);
        Assert.Contains("ShowNativeAd native-1 in native view (title Title_Bilbord): impression", s);

        s = game.Send("click VideoCoin_btn");
        // The rewarded callback must come before the VideoCoin payout text, and the payout before
        // the close callback.
        Assert.True(s.IndexOf("onRewardedAd rewarded") < s.IndexOf("Video:VideoCoin"));
        Assert.True(s.IndexOf("Video:VideoCoin") < s.IndexOf("onRewardedAd close"));
        Assert.Contains("balances: Coin 60", game.Send("wait 3"));

        // Hiding destroys the current banner; showing again requests and shows a new one.
        Assert.Contains("DestroyBannerAd banner-2 destroyed", game.Send("call AdsController HideBanner"));
        s = game.Send("call AdsController ShowBanner");
        Assert.Contains("RequestBannerAd bottom_banner Banner32050 -> banner-4", s);
        Assert.Contains("ShowBannerAd banner-4", s);
        Assert.Contains("ShowInterstitialAd interstitial-5: impression", game.Send("call AdsBannerInterstitial Show"));
    }

    [Fact]
    public void Interstitial_comes_on_every_delaycall_th_show_and_the_billboard_follows_its_object()
    {
        var ad = GameScene.interstitial;
        int delay = ad.delaycall;
        ad.delaycall = 3;
        // With delaycall 3, three Show calls must print one interstitial; the previous value is
        // put back right after.
        string s = Printed(() => { ad.Show(); ad.Show(); ad.Show(); });
        ad.delaycall = delay;
        Assert.Single(Regex.Matches(s, "ShowInterstitialAd"));

        var native = GameScene.nativeAd;
        // Each native ad view needs a BoxCollider.
        foreach (var view in new[] { native.advertiser, native.banner, native.description, native.icon, native.title, native.adChoices, native.cta })
            Assert.NotNull(view.GetComponent<BoxCollider>());
        Assert.True(native.banner.GetComponent<Image>().enabled);
        // After the ad object moves and one frame passes, the billboard sits at the object's
        // screen point; the move is undone afterwards.
        native.transform.position += new Vector3(1, 1, 0);
        EngineHost.Frame();
        Assert.Equal(Camera.main.WorldToScreenPoint(native.transform.position), native.bilbord.transform.position);
        native.transform.position -= new Vector3(1, 1, 0);
    }

    [Fact]
    public void A_video_unit_without_a_shower_text_still_starts_its_count_and_button()
    {
        var g = new GameObject("VideoUnit");
        // The object stays inactive until the fields are set, since Unity runs a component's Awake
        // and OnEnable only once its object is active.
        g.SetActive(false);
        var unit = g.AddComponent<AdsUnit>();
        unit.button = GameScene.Btn("VideoUnit_btn", g);
        unit.count_txt = GameScene.Txt("VideoUnit_Count_txt", g);
        unit.autoInit = true;
        g.SetActive(true);
        UnityEngine.Object.Destroy(g);
        // Even without a shower text the count starts at 2/2. Unity's Destroy is deferred, so the
        // text can still be read here.
        Assert.Equal("2/2", unit.count_txt.text);
    }

    [Fact]
    public void Effects_come_from_the_pool_show_at_the_point_and_hide_after_their_time_the_pool_grows_and_reuses()
    {
        var pool = GameScene.effectManager.items[(int)Particle.FillBottle].pool;
        List<EffectController> Shown() => pool.Items.Concat(pool.extraItem).Where(e => e.GetState()).ToList();
        Time.timeScale = 1;
        // Two seconds pass at normal speed first, longer than an effect's time, so effects from
        // earlier tests are hidden.
        EngineHost.Run(2);
        GameManager.effect.Show(Particle.FillBottle, new Vector2(1, 2));
        // ShowAnimator also sets the 3D text and a uniform scale from its last argument, 2.
        GameManager.effect.ShowAnimator(Particle.FillBottle, new Vector3(3, 4, 0), "+5", 2);
        var shown = Shown();
        Assert.Equal(2, shown.Count);
        Assert.Equal(new Vector3(1, 2, 0), shown[0].transform.position);
        Assert.True(shown[0].particle.isPlaying);
        Assert.Equal((new Vector3(3, 4, 0), "+5", new Vector3(2, 2, 2)), (shown[1].transform.position, shown[1].txt3D.text, shown[1].transform.localScale));

        // Showing lengthItems more effects while 2 are still on makes more than the pool holds, so
        // the extras come from extraItem.
        for (int i = 0; i < pool.lengthItems; i++) GameManager.effect.Show(Particle.FillBottle, Vector2.zero);
        Assert.Equal(pool.lengthItems + 2, Shown().Count);
        // All effects are still on at 1.4 seconds and all hidden by 1.6.
        EngineHost.Run(1.4f);
        Assert.Equal(pool.lengthItems + 2, Shown().Count);
        EngineHost.Run(0.2f);
        Assert.Empty(Shown());
        // The next show reuses the first pooled item, not an extra one.
        GameManager.effect.Show(Particle.FillBottle, Vector2.zero);
        Assert.Equal(new[] { pool.Items[0] }, Shown());
    }

    [Fact]
    public void Drag_pans_within_the_grid_of_each_level_pinch_zooms_within_the_limits_and_the_size_follows_the_screen_ratio()
    {
        var cam = Camera.main;
        var camT = cam.GetComponent<CameraT>();
        var bounds = (camT.min, camT.max);
        // Loads Level_03 and then the level that LoadLevel picks, with resetCash set before each
        // load. The camera bounds must come out the same as before.
        foreach (var load in new Action[] { () => GameManager.gamePlay.LoadLevel(GameScene.Level("Level_03.xml"), null), GameManager.level.LoadLevel })
        {
            GameManager.gamePlay.resetCash = true;
            load();
        }
        // Hides the rate prompt in case a load brought it up.
        GameManager.rate.Hide();
        Assert.Equal(bounds, (camT.min, camT.max));
        // After loading, the camera is at the centre of the bounds with orthographic size 5.
        Assert.Equal((bounds.min + bounds.max) / 2, (Vector2)cam.transform.position);
        Assert.Equal(5f, cam.orthographicSize);
        var start = cam.transform.position;
        var corner = GameManager.gamePlay.activePlace[0].transform.position;
        // The first active place's position gives min.x and max.y of the bounds.
        Assert.Equal((corner.x, corner.y), (camT.min.x, camT.max.y));
        scene.Run("drag 540 960 500 960");
        Assert.True(cam.transform.position.x > start.x);
        // Oversized drags clamp: toward negative coordinates the camera ends at max, and the
        // opposite way at min.
        scene.Run("drag 540 960 -5000 -5000");
        Assert.Equal(new Vector3(camT.max.x, camT.max.y, start.z), cam.transform.position);
        scene.Run("drag 540 960 5000 5000");
        Assert.Equal(new Vector3(camT.min.x, camT.min.y, start.z), cam.transform.position);
        // Pinching out lowers the size; extreme pinches clamp it to minZoom and maxZoom. Size and
        // position are restored afterwards.
        scene.Run("pinch 100 150");
        Assert.True(cam.orthographicSize < 5f);
        scene.Run("pinch 100 2000");
        Assert.Equal(camT.minZoom, cam.orthographicSize);
        scene.Run("pinch 2000 100");
        Assert.Equal(camT.maxZoom, cam.orthographicSize);
        cam.orthographicSize = 5f;
        cam.transform.position = start;
    }

    [Fact]
    public void The_game_saves_on_focus_loss_pause_and_quit()
    {
        using var game = new GameSession(GameSession.NewDataDir());
        // Save is printed on focus loss, pause and quit, but not on regaining focus or unpausing.
        Assert.Contains("Save", game.Send("focus off"));
        Assert.DoesNotContain("Save", game.Send("focus on"));
        Assert.Contains("Save", game.Send("pause on"));
        Assert.DoesNotContain("Save", game.Send("pause off"));
        Assert.Contains("Save", game.Send("quit"));
    }

    [Fact]
    public void DelayCall_runs_after_its_delay_and_the_HUD_shows_timer_reward_and_joystick()
    {
        bool done = false, removed = false;
        Time.timeScale = 1;
        System.Action target = () => removed = true;
        GameManager.DelayCall(0.5f, target);
        // At 0.2 seconds RemoveDelayEvent cancels the pending 0.5 second call, so removed stays
        // false while the third call fires between 0.45 and 0.55 seconds.
        GameManager.DelayCall(0.2f, () => Dalsaza.Tool.Event.EventManager.instance.RemoveDelayEvent(target));
        GameManager.DelayCall(0.5f, () => done = true);
        EngineHost.Run(0.45f);
        Assert.False(done);
        EngineHost.Run(0.1f);
        Assert.True(done);
        Assert.False(removed);

        // The reset reloads the scene after two real seconds, also while time is stopped.
        Time.timeScale = 0;
        string reset = Printed(() => { GameManager.RESETGame(); EngineHost.Run(2.1f); });
        Time.timeScale = 1;
        // Sets GamePlay's private static isplaying flag back to true through reflection for later
        // tests.
        typeof(GamePlay).GetField("isplaying", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
        Assert.Contains("LoadLevel: 0", reset);

        var hud = GameScene.hud;
        // Invokes a private HUD instance method by name through reflection.
        void Call(string method, params object[] args) =>
            typeof(HUD).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(hud, args);
        // 125 seconds shows as 02:05, and the second argument becomes the bar's fill.
        Call("SetTimer", 125, 0.25f);
        Assert.Equal("02:05", hud.timer_txt.text);
        Assert.Equal(0.25f, hud.progesbar_img.fillAmount);
        // A reward of 1500 shows as 1.5K.
        Call("ShowReward", GameScene.Need(NameCurrency.Coin, 1500));
        Assert.Equal("1.5K", hud.rewardLvl.count_Txt.text);
        // The joystick base keeps x but its y is clamped to limitY.
        hud.SetJoyStick(new Vector2(100, 5000));
        Assert.Equal(new Vector3(100, hud.limitY, 0), hud.backJoystick_img.transform.position);
        // A full-right handle sits at rangeHandle and turns on RU and RD, leaving LU and LD off.
        hud.SetHandle(new Vector2(1, 0));
        Assert.Equal(new Vector3(hud.rangeHandle, 0, 0), hud.handle_img.transform.localPosition);
        Assert.True(hud.RU.activeSelf && hud.RD.activeSelf && !hud.LU.activeSelf && !hud.LD.activeSelf);
        // Hiding moves the base back to posDefault's screen point and turns the arrows off.
        hud.HideJoystick();
        Assert.Equal(Camera.main.ViewportToScreenPoint(hud.posDefault), hud.backJoystick_img.transform.position);
        Assert.False(hud.RU.activeSelf || hud.RD.activeSelf);
    }

    [Fact]
    public void Config_finds_the_item_of_a_currency_and_the_bottle_of_a_colour()
    {
        var config = GameScene.config;
        // GetItem returns the config entry for the currency, or null when none exists, as for
        // Heart.
        Assert.Same(config.items[1], config.GetItem(GameScene.Need(NameCurrency.P1_ShowPlace, 1)));
        Assert.Null(config.GetItem(GameScene.Need(NameCurrency.Heart, 1)));
        // GetSrSprite maps a sprite to the bottle at its index and returns null for an unknown
        // sprite.
        Assert.Same(config.srBottle[1], config.GetSrSprite(config.sprites[1]));
        Assert.Null(config.GetSrSprite(GameScene.Spr("Other")));
    }

    [Fact]
    public void A_timer_counts_the_periods_that_passed_while_the_game_was_closed()
    {
        var timer = new GameObject("AwayTimer").AddComponent<Dalsaza.Tool.Timer.Timer>();
        timer.SetInformation(60);
        // The last-closed time is saved as 150 seconds ago. With a 60 second period, Init reports
        // 2 whole periods and about 30 seconds left, since 150 = 2×60 + 30.
        PlayerPrefs.SetString("OldTimeAwayTimer", JsonConvert.SerializeObject(DateTime.Now.AddSeconds(-150)));
        int periods = 0;
        timer.Init(n => periods += n);
        Assert.Equal(2, periods);
        Assert.InRange((float)timer.timeRemind, 29f, 30f);
        // A second Init adds no periods and keeps the remainder, so the away time is counted only
        // once.
        timer.Init(n => periods += n);
        Assert.Equal(2, periods);
        Assert.InRange((float)timer.timeRemind, 29f, 30f);
        UnityEngine.Object.Destroy(timer.gameObject);
    }

    [Fact]
    public async Task The_consume_callback_completes_its_task_with_success_or_failure_when_Java_calls_it()
    {
        var ok = new ConsumeCallbackProxy();
        // Invoking by Java method name completes the task. onSuccess gives Success with data true,
        // and onFailure gives Failure with its message, stack trace and data false.
        ok.Invoke("onSuccess", null);
        var done = await ok.taskCompletionSource.Task;
        Assert.Equal((Status.Success, true), (done.status, done.data));

        var failed = new ConsumeCallbackProxy();
        failed.Invoke("onFailure", new object[] { "not owned", "at Consume" });
        var result = await failed.taskCompletionSource.Task;
        Assert.Equal((Status.Failure, "not owned", "at Consume", false), (result.status, result.message, result.stackTrace, result.data));
    }
}
