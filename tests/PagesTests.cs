/*
 * Plays the example as a player does and checks what each command prints. PagesTests starts a
 * fresh GameSession child process per test, and Saved can seed its data folder with
 * PlayerPrefs.json balances first; Count and Page then read balances and open pages out of the
 * printed screen text. PagesSceneTests instead drives the in-process scene shared by the "scene"
 * collection, so it sets balances directly and resets any static switch it flips (billing paid,
 * doubled rewards) in finally blocks, leaving them off for the next test.
 */
using System.Text.RegularExpressions;
using Dalsaza.system.Currency;
using MyketPlugin;
using Xunit;
using static Dalsaza.SpecialData;
using static PagesTests;

/// <summary>Power-ups, the buy page, lives, pause, settings and the main menu, played through the example as a player does.</summary>
public class PagesTests
{
    /// <summary>
    /// Reads the first number after the currency name as a whole word on the "balances:" line, e.g.
    /// "balances: Coin 10 Heart 3" with "Heart" gives 3. `.*?` does not cross a newline, and if the
    /// name is absent the group is empty and double.Parse throws a FormatException, failing the
    /// test.
    /// </summary>
    public static double Count(string screen, string currency) =>
        double.Parse(Regex.Match(screen, $@"balances:.*?\b{currency} ([\d.]+)").Groups[1].Value);

    /// <summary>The lines of one page or panel on the screen.</summary>
    public static string Page(string screen, string name) =>
        Regex.Match(screen, $@"^\[{name}\b[^\n]*\n(  [^\n]*\n?)*", RegexOptions.Multiline).Value;

    /// <summary>A data folder whose saved game holds these balances.</summary>
    static string Saved(params (string name, double count)[] balances)
    {
        // The file is written whole, so only the listed currencies are saved and every other
        // balance takes the game's default. Each count is stored as a BigDouble mantissa and
        // exponent, e.g. 10 becomes mantissa 1 and exponent 1.
        string dir = GameSession.NewDataDir();
        var keys = balances.Select(b => (b.name, v: new BreakInfinity.BigDouble(b.count)))
            .Select(b => $"\"currencyMantissa_{b.name}\": \"{b.v.Mantissa}\", \"currencyExponen_{b.name}\": \"{b.v.Exponent}\"");
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{" + string.Join(",", keys) + "}");
        return dir;
    }

    /// <summary>
    /// Counts the grid cells the screen marks with ✓.
    /// </summary>
    static int Placed(string screen) => GameSession.Letters(screen).Values.Count(x => x.placed);

    [Fact]
    public void PowerUp1_takes_one_and_after_the_camera_move_fixes_a_wrong_cell_with_none_left_the_buy_page_opens()
    {
        using var game = new GameSession(GameSession.NewDataDir());
        // One use is taken at once but nothing is placed until the camera move ends, hence the
        // equal counts here and the "wait 1" below.
        string s = game.Send("click PowerUp_01_btn");
        Assert.Equal(1, Count(s, "P1_ShowRandomPlace"));
        Assert.Equal(Placed(game.First), Placed(s));
        Assert.True(Placed(game.Send("wait 1")) > Placed(game.First));
        // The first click spends the last use; the second, with none left, opens the buy page
        // offering a pack of three.
        game.Send("click PowerUp_01_btn");
        s = game.Send("click PowerUp_01_btn");
        Assert.Equal(0, Count(s, "P1_ShowRandomPlace"));
        Assert.Contains("BuyPowerUp_Count_txt: x3", Page(s, "BuyPowerUpPage"));
    }

    [Fact]
    public void PowerUp2_fixes_the_selected_cell_else_arms_for_the_next_tap_and_again_disarms_and_refunds()
    {
        using var game = new GameSession(GameSession.NewDataDir());
        var now = GameSession.Letters(game.First);
        var first = now.Keys.First(k => !now[k].placed);
        // Tapping selects the cell, so the power-up fixes it at once.
        game.Send($"tap {first.Item1} {first.Item2}");
        string s = game.Send("click PowerUp_02_btn");
        Assert.True(GameSession.Letters(s)[first].placed);
        Assert.Equal(1, Count(s, "P1_ShowPlace"));
        // With no cell selected the click only arms the power-up and takes the use; the next click
        // disarms and gives it back.
        s = game.Send("click PowerUp_02_btn");
        Assert.Contains("PowerUp_02_Armed_txt", s);
        Assert.Equal(0, Count(s, "P1_ShowPlace"));
        s = game.Send("click PowerUp_02_btn");
        Assert.DoesNotContain("PowerUp_02_Armed_txt", s);
        Assert.Equal(1, Count(s, "P1_ShowPlace"));
        game.Send("click PowerUp_02_btn");
        // Taken from the screen after the disarm, which still shows the grid as it was, so `next`
        // is a cell not yet in place.
        var next = GameSession.Letters(s).First(x => !x.Value.placed).Key;
        s = game.Send($"tap {next.Item1} {next.Item2}");
        Assert.True(GameSession.Letters(s)[next].placed);
        Assert.DoesNotContain("PowerUp_02_Armed_txt", s);
        Assert.Equal(0, Count(s, "P1_ShowPlace"));
    }

    [Fact]
    public void Buy_page_shows_pack_and_price_pays_with_enough_coins_and_opens_the_shop_without()
    {
        using var game = new GameSession(Saved(("P1_ShowRandomPlace", 0), ("P1_ShowPlace", 0)));
        Assert.Contains("BuyPowerUp_Count_txt: x3  Count_txt: 30", Page(game.Send("click PowerUp_01_btn"), "BuyPowerUpPage"));
        // Coins end at 10 after paying 30, so the default coin balance these sessions start from
        // is 40.
        string s = game.Send("click BuyPowerUp_Buy_btn");
        Assert.Equal(10, Count(s, "Coin"));
        Assert.Equal(3, Count(s, "P1_ShowRandomPlace"));
        Assert.Equal("", Page(s, "BuyPowerUpPage"));

        game.Send("click PowerUp_02_btn");
        // With 10 coins the second pack cannot be paid: the buy page stays, the shop opens over it
        // and no coins are taken.
        s = game.Send("click BuyPowerUp_Buy_btn");
        Assert.Contains("[BuyPowerUpPage]\n", s);
        Assert.Contains("[Shop]", s);
        Assert.Equal(10, Count(s, "Coin"));
    }

    [Fact]
    public void Lives_refill_for_time_closed_and_while_playing_the_energy_page_refills_for_coins_or_opens_the_shop()
    {
        string dir = Saved(("Heart", 1), ("Coin", 10));
        using (var game = new GameSession(dir))
        {
            // One heart of a full five, so the refill timer runs; it shows 00:59 for a 60 s
            // period.
            Assert.Contains("Lives_Timer_txt: 00:59", game.First);
            // Refilling costs 20 coins, more than the 10 saved, so the fill button opens the shop.
            Assert.Contains("Count_txt: 20  buttons: EnergyPage_Fill_btn", Page(game.Send("click Lives_btn"), "EnergyPage").Replace("\n", ""));
            Assert.Contains("[Shop]", game.Send("click EnergyPage_Fill_btn"));
        }
        // Closed for 130 s: two periods of 60 s, and 10 s off the next; the player also bought coins meanwhile.
        string file = Path.Combine(dir, "PlayerPrefs.json");
        // Moves the saved "Time" value 130 s back, keeping its stored form of a quoted string
        // inside the JSON string; the pattern takes the value as running up to the next comma.
        string prefs = Regex.Replace(File.ReadAllText(file), "\"Time\": \"[^,]*\",", "\"Time\": \"\\\"" + DateTime.Now.AddSeconds(-130).ToString("o") + "\\\"\",");
        // Coin 10 was saved as mantissa 1 and exponent 1, so mantissa 3 makes 30 coins, enough for
        // the 20-coin refill below (30 - 20 = 10).
        File.WriteAllText(file, prefs.Replace("\"currencyMantissa_Coin\": \"1\"", "\"currencyMantissa_Coin\": \"3\""));
        using (var game = new GameSession(dir))
        {
            Assert.Equal(3, Count(game.First, "Heart"));
            // Ten seconds into the next 60 s period about 50 s remain; the pattern allows the
            // seconds that pass before the screen is read.
            Assert.Matches("Lives_Timer_txt: 00:4\\d", game.First);
            Assert.Equal(3, Count(game.Send("focus on"), "Heart"));
            // Fifty more seconds finish the period: the fourth heart comes in and a new period
            // starts near 00:59.
            string s = game.Send("wait 50");
            Assert.Equal(4, Count(s, "Heart"));
            Assert.Matches("Lives_Timer_txt: 00:5\\d", s);
            game.Send("click Lives_btn");
            game.Send("click EnergyPage_Fill_btn");
            s = game.Send("wait 2");
            Assert.Equal(5, Count(s, "Heart"));
            Assert.Equal(10, Count(s, "Coin"));
            Assert.Contains("Lives_Timer_txt: پر", s);
            string page = Page(game.Send("click Lives_btn"), "EnergyPage");
            Assert.Contains("(EnergyPage_Fill_btn)", page);
            Assert.Contains("EnergyPage_Full_txt: جان‌ها پر است", page);
        }
    }

    [Fact]
    public void Pause_keeps_taps_off_the_grid_continue_returns_to_the_level_as_it_was_disarmed_and_main_menu_to_play()
    {
        using var game = new GameSession(GameSession.NewDataDir());
        // Makes one correct swap, so the letters compared after each return include a change the
        // pause must not undo.
        var (a, b) = GameSession.Solve(game.First)[0];
        string before = game.Swap(a, b);
        // Nothing is selected after the swap, so this arms the power-up and takes one use.
        Assert.Equal(1, Count(game.Send("click PowerUp_02_btn"), "P1_ShowPlace"));
        foreach (var button in new[] { "Pause_Continue_btn", "Pause_MainMenu_btn" })
        {
            string s = game.Send("click Pause_btn");
            Assert.Contains("state: Pause", s);
            Assert.Contains(button, Page(s, "PausePage"));
            Assert.Contains("the grid is not on the screen", game.Send($"tap {a.Item1} {a.Item2}"));
            s = game.Send("click " + button);
            Assert.Contains("state: GamePlay", s);
            Assert.Equal("", Page(s, "PausePage"));
            // Both buttons end in GamePlay with the grid unchanged, and leaving the level disarms
            // the power-up and refunds it (back to 2).
            Assert.Equal(GameSession.Letters(before), GameSession.Letters(s));
            Assert.DoesNotContain("PowerUp_02_Armed_txt", s);
            Assert.Equal(2, Count(s, "P1_ShowPlace"));
        }
    }

    [Fact]
    public void Settings_sound_mutes_the_master_mixer_and_is_kept_contacts_open_links_back_closes()
    {
        string dir = GameSession.NewDataDir();
        using (var game = new GameSession(dir))
        {
            Assert.Contains("Setting_Sound_toggle[on]", game.Send("click Setting_btn"));
            // Muting sets the master volume to -80; the next session in the same folder starts
            // with it, showing the setting is saved.
            Assert.Contains("Set Volume_-80", game.Send("toggle Setting_Sound_toggle"));
            Assert.Contains("OpenURL: https://t.me/dalsaza", game.Send("click Setting_Telegram_btn"));
            Assert.Contains("OpenURL: https://eitaa.com/dalsaza", game.Send("click Setting_Eitaa_btn"));
            Assert.Equal("", Page(game.Send("click Setting_Back_btn"), "SettingPage"));
        }
        using (var game = new GameSession(dir))
        {
            Assert.Contains("Set Volume_-80", game.First);
            Assert.Contains("Setting_Sound_toggle[off]", game.Send("click Setting_btn"));
            string s = game.Send("toggle Setting_Sound_toggle");
            Assert.Contains("Set Volume_0", s);
            Assert.Contains("Setting_Sound_toggle[on]", s);
        }
    }

    [Fact]
    public void Main_menu_buttons_open_pages_pre_level_boosters_are_paid_refunded_or_bought_and_act_on_play_cancel_refunds_and_gives_a_life()
    {
        using var game = new GameSession(Saved(("P1_ShowPlace", 3)));
        Assert.Contains("MainMenu_Level_txt:  مرحله 1", Page(game.Send("call MainMenu Show"), "MainMenu"));
        Assert.Contains("[Shop]", game.Send("click MainMenu_Shop_btn"));
        game.Send("click Shop_Back_btn");
        Assert.Contains("[EnergyPage]", game.Send("click MainMenu_Heart_btn"));
        game.Send("click EnergyPage_Back_btn");
        Assert.Contains("[SettingPage]", game.Send("click MainMenu_Setting_btn"));
        game.Send("click Setting_Back_btn");

        string s = game.Send("click MainMenu_Play_btn");
        Assert.Contains("state: PreLevel", s);
        Assert.Contains("PreLevel_Play_btn PreLevel_Cancel_btn", Page(s, "PreLevel"));
        // Each booster click toggles it: the first pays one use, the second refunds it, the third
        // pays again.
        Assert.Equal(1, Count(game.Send("click PreLevel_Booster01_btn"), "P1_ShowRandomPlace"));
        Assert.Equal(2, Count(game.Send("click PreLevel_Booster01_btn"), "P1_ShowRandomPlace"));
        game.Send("click PreLevel_Booster01_btn");
        Assert.Equal(0, Count(game.Send("click PreLevel_Booster02_btn"), "P1_ShowPlace"));
        s = game.Send("click PreLevel_Cancel_btn");
        // Cancelling refunds both boosters (back to 2 and 3) and the asserted heart count is 4.
        Assert.Equal((4, 2, 3), (Count(s, "Heart"), Count(s, "P1_ShowRandomPlace"), Count(s, "P1_ShowPlace")));
        Assert.Contains("state: GamePlay", s);

        game.Send("call MainMenu Show");
        game.Send("click MainMenu_Play_btn");
        game.Send("click PreLevel_Booster01_btn");
        game.Send("click PreLevel_Booster02_btn");
        s = game.Send("click PreLevel_Play_btn");
        Assert.Contains("state: GamePlay", s);
        Assert.Contains("PowerUp_02_Armed_txt", s);
        // The paid boosters act on play: booster 2 starts armed, and booster 1 places letters
        // after a short wait.
        Assert.Equal((1, 0), (Count(s, "P1_ShowRandomPlace"), Count(s, "P1_ShowPlace")));
        Assert.True(Placed(game.Send("wait 1")) > Placed(s));

        game.Send("call MainMenu Show");
        game.Send("click MainMenu_Play_btn");
        // With P1_ShowPlace now at 0, booster 2 opens the buy page instead of paying.
        Assert.Contains("[BuyPowerUpPage]", game.Send("click PreLevel_Booster02_btn"));
    }
}

/// <summary>The shop and the extra chance through the scene loaded in this process: the billing switch and calls with parameters.</summary>
[Collection("scene")]
public class PagesSceneTests
{
    readonly SceneFixture scene;
    public PagesSceneTests(SceneFixture scene) => this.scene = scene;

    /// <summary>
    /// Adds the difference, which may be negative, so the balance ends exactly at `count`, e.g. 10
    /// coins and count 40 add 30.
    /// </summary>
    static void SetBalance(NameCurrency type, double count)
    {
        var c = CurrencyManager.Instance.GetCurrency((int)type);
        c.AddCurrency(count - c.nowCount, "", "");
    }

    /// <summary>
    /// Catches what one scene command prints, such as billing messages that are not part of the
    /// returned screen; the finally restores the console even when the command throws.
    /// </summary>
    string Logged(string command)
    {
        var was = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { scene.Run(command); } finally { Console.SetOut(was); }
        return log.ToString();
    }

    [Fact]
    public void Shop_shows_packs_billing_answers_unpaid_a_paid_purchase_is_consumed_and_its_rewards_fly_in()
    {
        string s = scene.Run("click Shop_btn");
        Assert.Contains("Shop_Pack1_Price_txt: 19.9 تومن  Count_txt: 100  Shop_Pack2_Price_txt", s);
        Assert.Contains("Shop_Pack3_Price_txt: 99.9 تومن  Count_txt: 1K  Count_txt: 5  Count_txt: 5", s);
        double coins = Count(s, "Coin"), p1 = Count(s, "P1_ShowPlace");

        Assert.Contains("purchase of dalsaza_coin_1000 was not paid", Logged("click Shop_Pack3_btn"));
        Assert.Equal(coins, Count(scene.Run("wait 2"), "Coin"));

        // Reset in finally so later tests see unpaid purchases again.
        MyketIABStandIn.Paid = true;
        try { Assert.Contains("consumed dalsaza_coin_1000", Logged("click Shop_Pack3_btn")); }
        finally { MyketIABStandIn.Paid = false; }
        // The rewards fly in, so the balances change only after the wait; the last argument of
        // Assert.Equal is a precision in decimal places.
        s = scene.Run("wait 2");
        Assert.Equal(coins + 1000, Count(s, "Coin"), 3);
        Assert.Equal(p1 + 5, Count(s, "P1_ShowPlace"), 3);
        scene.Run("click Shop_Back_btn");
    }

    [Fact]
    public void Extra_chance_yes_pays_and_continues_or_opens_the_shop_no_shows_game_over_and_collect_credits_the_doubled_reward_shown()
    {
        SetBalance(NameCurrency.Coin, 40);
        // The page shows 30 and the Yes button pays it: 40 - 30 leaves 10.
        GameManager.ExtraChanceTime(GameScene.Need(NameCurrency.Coin, 20));
        string s = scene.Run("wait 0.1");
        Assert.Contains("state: ExtraChanceTime", s);
        Assert.Contains("Count_txt: 30", Page(s, "ExtraChanceTime"));
        s = scene.Run("click ExtraChanceTime_Yes_btn");
        Assert.Contains("state: GamePlay", s);
        Assert.Equal("", Page(s, "ExtraChanceTime"));
        Assert.Equal(10, Count(s, "Coin"));

        // Turns on doubling for both result pages; reset in finally because these statics outlive
        // the test.
        GameManager.win.x2Reward = GameManager.gameOver.x2Reward = true;
        try
        {
            GameManager.ExtraChanceBomb(GameScene.Need(NameCurrency.Coin, 20));
            // 10 coins cannot pay the bomb chance, so the shop opens over it and the state stays
            // ExtraChanceBomb.
            s = scene.Run("click ExtraChanceBomb_Yes_btn");
            Assert.Contains("[Shop]", s);
            Assert.Contains("state: ExtraChanceBomb", s);
            scene.Run("click Shop_Back_btn");
            s = scene.Run("click ExtraChanceBomb_No_btn");
            Assert.Contains("state: GameOver", s);
            Assert.Contains("Count_txt: 20", Page(s, "GameOver"));
            // The video doubles the shown reward from 20 to 40, and collecting it credits 40,
            // giving 10 + 40 = 50 coins after the wait.
            s = scene.Run("click GameOver_Video_btn");
            Assert.Contains("Count_txt: 40", Page(s, "GameOver"));
            scene.Run("click GameOver_Collect_btn");
        }
        finally { GameManager.win.x2Reward = GameManager.gameOver.x2Reward = false; }
        s = scene.Run("wait 2");
        Assert.Equal(50, Count(s, "Coin"));
        Assert.Contains("state: GamePlay", s);
        Assert.Equal("", Page(s, "GameOver"));
    }
}
