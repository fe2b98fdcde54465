/*
 * Drives the game through GameSession text commands (click, tap, wait, call) and reads the printed
 * screen to check the rate prompt, spin wheel, achievements, mission bar, tutorial and currency
 * converter. Several tests open a second session on the same data folder to show what the first
 * one saved. The second class works directly on live objects of the scene shared through the
 * "scene" collection. It checks the wheel draw, the sound controller, direct currency crediting
 * and the language display. It restores each value it changes in finally blocks so later tests in
 * that collection see the scene as before.
 */
using System.Text.RegularExpressions;
using Dalsaza.Client.Sound;
using UnityEngine;
using Xunit;
using static Dalsaza.SpecialData;

/// <summary>Rate prompt, wheel, achievements, mission, tutorial and currency displays played through the example; the wheel's draw, sound and language below, by calls.</summary>
public class SystemsTests
{
    /// <summary>
    /// Reads one currency count from the screen's balances line. The lazy .*? stops at the first
    /// whole-word match of the name followed by a space and digits, so a line such as "balances:
    /// Coin 40 P1_ShowPlace 3" gives 3 for "P1_ShowPlace". If the currency is absent, the group
    /// value is empty and int.Parse throws.
    /// </summary>
    static int Balance(string screen, string currency = "Coin") =>
        int.Parse(Regex.Match(screen, $@"balances: .*?\b{currency} (\d+)").Groups[1].Value);

    /// <summary>
    /// Plays the level on screen s to a win by swapping each pair from GameSession.Solve in order.
    /// Each swap's printed screen replaces s, so the returned text is the screen after the last
    /// swap.
    /// </summary>
    static string Win(GameSession game, string s)
    {
        foreach (var (a, b) in GameSession.Solve(s)) s = game.Swap(a, b);
        return s;
    }

    /// <summary>
    /// Makes a fresh data folder for one test and, when prefs is given, writes it as
    /// PlayerPrefs.json before a GameSession opens the folder. With null, the game starts with no
    /// saved prefs.
    /// </summary>
    static string Dir(string prefs)
    {
        string dir = GameSession.NewDataDir();
        if (prefs != null) File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), prefs);
        return dir;
    }

    [Fact]
    public void Rate_shows_from_the_third_level_load_cancel_lets_play_go_on_and_after_rate_it_never_shows_again()
    {
        // nowRate is seeded as 1 before start; with it, the first screen has no prompt but the
        // load of level 2 after the win does.
        using var game = new GameSession(Dir("{\"nowRate\": 1}"));
        Assert.DoesNotContain("[Rate]", game.First);
        Win(game, game.First);
        // Waiting on the win screen, collecting, then waiting 3 seconds lets the next level load,
        // and the prompt appears only after that load.
        game.Send("click Win_Wait_btn");
        game.Send("click Win_Collect_btn");
        string s = game.Send("wait 3");
        Assert.Contains("مرحله 2", s);
        Assert.Contains("[Rate]", s);
        // Cancel only closes the prompt, so later level loads can show it again.
        Assert.DoesNotContain("[Rate]", game.Send("click Rate_Cancel_btn"));

        game.Send("click Pause_btn");
        // Returning to the main menu is another level load, so the prompt returns and stops time
        // while it is open.
        s = game.Send("click Pause_MainMenu_btn");
        Assert.Contains("[Rate]", s);
        Assert.Contains("time scale: 0", s);
        s = game.Send("click Rate_Cancel_btn");
        Assert.DoesNotContain("[Rate]", s);
        Assert.Contains("time scale: 1", s);
        // After cancel, time runs again and the board takes input: tapping any unplaced letter
        // cell must print the "]*" mark.
        var cell = GameSession.Letters(s).First(x => !x.Value.placed).Key;
        Assert.Contains("]*", game.Send($"tap {cell.Item1} {cell.Item2}"));

        game.Send("click Pause_btn");
        game.Send("click Pause_MainMenu_btn");
        // Accepting starts an Android VIEW intent for the store's comment page and resumes time;
        // after that, a menu load no longer shows the prompt.
        s = game.Send("click Rate_Accept_btn");
        Assert.Contains("startActivity: VIEW myket://comment?id=com.dalsaza.crossword", s);
        Assert.Contains("time scale: 1", s);
        game.Send("click Pause_btn");
        Assert.DoesNotContain("[Rate]", game.Send("click Pause_MainMenu_btn"));
    }

    [Fact]
    public void Wheel_spins_free_then_by_video_until_all_slots_are_won_is_kept_over_a_restart_and_the_timer_refills_it()
    {
        // One folder serves both sessions, so the second session sees the slots the first one won.
        string dir = Dir(null);
        var won = new List<string>();
        using (var game = new GameSession(dir))
        {
            string s = game.Send("click Spiner_btn");
            Assert.Contains("Spin_txt: رایگان", s);
            // Six spins, one per slot: only the first is free, and each later one must print a
            // rewarded-ad callback before the draw.
            for (int spin = 0; spin < 6; spin++)
            {
                s = game.Send("click Spin_btn");
                Assert.Equal(spin > 0, s.Contains("onRewardedAd rewarded"));
                // The drawn slot's name is the text after "___ " in the spin output.
                won.Add(Regex.Match(s, @"___ (\S+)").Groups[1].Value);
                s = game.Send("wait 6");
                // After the 6 second wait the won slot's text is gone from the wheel, and all six
                // names must differ, so no slot is drawn twice.
                Assert.DoesNotContain(won[^1] + "_txt", s);
            }
            Assert.Equal(6, won.Distinct().Count());
            // With every slot won, the balances must reach 200 coins, 3 place hints and 5
            // random-place hints, and the Spin button is gone.
            Assert.Equal((40 + 160, 2 + 1, 2 + 3), (Balance(s), Balance(s, "P1_ShowPlace"), Balance(s, "P1_ShowRandomPlace")));
            Assert.DoesNotContain("Spin_btn", s);
        }
        // The reopened session restores the fully won wheel: no Spin button and no slot texts.
        using (var game = new GameSession(dir))
        {
            string s = game.Send("click Spiner_btn");
            Assert.DoesNotContain("Spin_btn", s);
            Assert.DoesNotContain("Spiner_Slot_1_txt", s);
            s = game.Send("click Spiner_Close_btn");
            // The timer text shows one label right after closing and changes to another after 120
            // seconds. Reopening then offers a free spin with all six slot texts back.
            Assert.Contains("Spiner_Timer_txt: تکمیله", s);
            Assert.Contains("Spiner_Timer_txt: آماده", game.Send("wait 120"));
            s = game.Send("click Spiner_btn");
            Assert.Contains("Spin_txt: رایگان", s);
            for (int i = 1; i <= 6; i++) Assert.Contains($"Spiner_Slot_{i}_txt", s);
        }
    }

    [Fact]
    public void Achievement_progress_by_use_is_kept_each_level_pays_once_and_the_last_is_marked_finished_and_pays_no_more()
    {
        string dir = Dir(null);
        using (var game = new GameSession(dir))
        {
            string s = game.Send("click Achievement_btn");
            // Value_txt reads target/progress, so "3/0" is the first level needing 3 uses with
            // none done yet.
            Assert.Contains("Value_txt: 3/0", s);
            Assert.Contains("(Achievement_Claim_btn)", s);
            // Each "call AchivmentTest Use" adds one use, so three reach the first target.
            for (int i = 0; i < 3; i++) s = game.Send("call AchivmentTest Use");
            Assert.Contains("Value_txt: 3/3", s);
        }
        using (var game = new GameSession(dir))
        {
            // The reopened session still shows 3/3, so progress by use was saved.
            string s = game.Send("click Achievement_btn");
            Assert.Contains("Value_txt: 3/3", s);
            s = game.Send("click Achievement_Claim_btn");
            // After the first claim the coin balance is 50 and the next level shows target 10,
            // progress still 3 and reward 20. A second click on the same level is refused.
            Assert.Equal(50, Balance(s));
            Assert.Contains("Value_txt: 10/3  Reward_txt: 20", s);
            Assert.Contains("can't be clicked", game.Send("click Achievement_Claim_btn"));
            // Seven more uses reach 10 for the second level, and 20 more reach 30 for the last
            // one.
            for (int i = 0; i < 7; i++) s = game.Send("call AchivmentTest Use");
            game.Send("click Achievement_Claim_btn");
            for (int i = 0; i < 20; i++) s = game.Send("call AchivmentTest Use");
            // Full progress alone does not mark the last level finished; only its claim does.
            Assert.DoesNotContain("Completed_txt", s);
            s = game.Send("click Achievement_Claim_btn");
            // The expected 120 is 50, plus the 20 shown as the second level's reward, plus 50 for
            // the last level.
            Assert.Equal(50 + 20 + 50, Balance(s));
            Assert.Contains("Value_txt: 30/30", s);
            Assert.Contains("Completed_txt: تکمیل شد", s);
            Assert.Contains("(Achievement_Claim_btn)", s);
            // Uses after finishing give nothing more to claim, and the claim button stays refused.
            game.Send("call AchivmentTest Use");
            Assert.Contains("can't be clicked", game.Send("click Achievement_Claim_btn"));
        }
    }

    [Fact]
    public void Each_win_adds_a_point_to_the_mission_bar_kept_over_a_restart_and_a_full_bar_pays_and_moves_on()
    {
        string dir = Dir(null);
        using (var game = new GameSession(dir))
        {
            // The bar still shows 0/3 right after the win. Its point comes only after the win
            // screen's Wait step, which plays Sfx_Star, and a 3 second wait.
            Assert.Contains("GlobalMission_Count_txt: 0/3", Win(game, game.First));
            Assert.Contains("Sfx_Star", game.Send("click Win_Wait_btn"));
            Assert.Contains("GlobalMission_Count_txt: 1/3", game.Send("wait 3"));
            game.Send("click Win_Collect_btn");
        }
        using (var game = new GameSession(dir))
        {
            // After 1.5 seconds the reopened session shows the saved 1/3.
            string s = game.Send("wait 1.5");
            Assert.Contains("GlobalMission_Count_txt: 1/3", s);
            for (int level = 0; level < 2; level++)
            {
                s = Win(game, s);
                int coins = Balance(s);
                game.Send("click Win_Wait_btn");
                s = game.Send("wait 4");
                // The first of the two wins leaves coins unchanged over the 4 second wait. The
                // second fills the bar to 3/3, and that pays 40 coins.
                Assert.Equal(level == 0 ? coins : coins + 40, Balance(s));
                game.Send("click Win_Collect_btn");
                s = game.Send("wait 3");
            }
            // A paid bar moves on to a new mission with target 5, starting at 0.
            Assert.Contains("GlobalMission_Count_txt: 0/5", s);
        }
    }

    [Fact]
    public void Tutorial_steps_follow_select_and_swaps_are_kept_over_a_restart_and_end_with_the_first_win()
    {
        string dir = Dir(null);
        (int, int) a, b;
        using (var game = new GameSession(dir))
        {
            string s = game.First;
            Assert.Contains("Tutorial_MouseDown_txt", s);
            Assert.Contains("Tutorial_Title_txt: آموزش", s);
            var answer = GameSession.Answer(s);
            var now = GameSession.Letters(s);
            // Only unplaced cells can take part in a swap that changes the board.
            var wrong = now.Keys.Where(k => !now[k].placed).ToList();
            (a, b) = wrong.SelectMany(x => wrong.Select(y => (x, y)))
                .First(p => p.x != p.y && now[p.y].letter != answer[p.x] && now[p.x].letter != answer[p.y]);
            // The first tap must bring up the MouseUp step, and the second tap the WaitFasle step.
            s = game.Send($"tap {a.Item1} {a.Item2}");
            Assert.Contains("Tutorial_MouseUp_txt", s);
            Assert.Contains("Tutorial_WaitFasle_txt", game.Send($"tap {b.Item1} {b.Item2}"));
        }
        using (var game = new GameSession(dir))
        {
            // The reopened session resumes at the saved WaitFasle step, not at the tutorial's
            // start.
            Assert.Contains("Tutorial_WaitFasle_txt", game.First);
            // Making the wrong swap shows the False step; the first win then removes every
            // tutorial text.
            string s = game.Swap(a, b);
            Assert.Contains("Tutorial_False_txt", s);
            s = Win(game, s);
            Assert.DoesNotContain("Tutorial_", s);
        }
        // The prefs file written by the session holds Tutorial 5 once the tutorial has ended.
        Assert.Contains("\"Tutorial\": 5", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
    }

    [Fact]
    public void Counters_count_up_to_the_new_balance_and_the_converter_trades_only_with_enough()
    {
        using var game = new GameSession(Dir(null));
        // Collects every Count_txt number on the line starting with Level_txt. The asserts compare
        // index 0 to the coin balance and index 1 to the random-place balance.
        static int[] Shown(string s) =>
            Regex.Matches(Regex.Match(s, @"Level_txt: .*").Value, @"Count_txt: (\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        game.Send("click Convertor_btn");
        // One conversion costs 20 coins and gives one random-place hint. The balance changes at
        // once, but the coin counter is still between the old 40 and the new 20.
        string s = game.Send("click Convert_btn");
        Assert.Equal((20, 3), (Balance(s), Balance(s, "P1_ShowRandomPlace")));
        Assert.InRange(Shown(s)[0], 21, 39);
        Assert.Equal(3, Shown(s)[1]);
        // After one second the coin counter has reached the new balance of 20.
        Assert.Equal(20, Shown(game.Send("wait 1"))[0]);
        s = game.Send("click Convert_btn");
        Assert.Equal(0, Shown(s)[0]);
        // With 0 coins the third conversion trades nothing, leaving 0 coins and 4 hints.
        s = game.Send("click Convert_btn");
        Assert.Equal((0, 4), (Balance(s), Balance(s, "P1_ShowRandomPlace")));
    }
}

/// <summary>
/// Sharing the "scene" collection makes these tests run one at a time against the same loaded
/// scene.
/// </summary>
[Collection("scene")]
public class SystemsSceneTests
{
    /// <summary>
    /// The fixture is taken only so xUnit sets up the shared scene; nothing is kept.
    /// </summary>
    public SystemsSceneTests(SceneFixture fixture) { }

    [Fact]
    public void Wheel_draw_is_weighted_among_unclaimed_slots_up_to_the_last_one()
    {
        var wheel = GameScene.spiner;
        // The chances in place before the test are saved so the finally block can restore them.
        var chances = wheel.showers.Select(x => x.package.Chance).ToArray();
        var drawn = new HashSet<string>();
        try
        {
            wheel.showers[0].package.Chance = wheel.showers[1].package.Chance = 1;
            for (int i = 0; i < 40; i++)
            {
                // Before each spin every slot but the first two is marked claimed, so only those
                // two, both with weight 1, can be drawn. Forty spins make it very likely both
                // appear.
                foreach (var slot in wheel.showers) slot.claim = slot != wheel.showers[0] && slot != wheel.showers[1];
                wheel.Spin();
                drawn.Add(wheel.reward.name);
            }
        }
        finally
        {
            for (int i = 0; i < chances.Length; i++) wheel.showers[i].package.Chance = chances[i];
            // Clears rolling and calls Ready(0) so later tests find the wheel idle.
            wheel.rolling = false;
            wheel.Ready(0);
        }
        Assert.Equal(new[] { "Spiner_Slot_1", "Spiner_Slot_2" }, drawn.OrderBy(x => x));
    }

    [Fact]
    public void Sounds_play_by_id_through_their_category_loop_music_keeps_its_source_stop_stops_that_sound_only_master_volume_and_category_mute()
    {
        var sound = GameScene.soundController;
        // Stopping the music first makes Play start it fresh on players[0].
        sound.Stop((int)Sound.Music.Matn);
        sound.Play(Sound.Music.Matn);
        var music = sound.players[0].audioSource;
        // The music clip plays at volume 0.6 and loops.
        Assert.Equal(("Music_Matn", 0.6f, true), (music.clip.name, music.volume, music.loop));
        sound.Play((int)Sound.Sfx.Star, 2f);
        var sfx = sound.players[1].audioSource;
        // The pitch argument reaches the sfx source, whose output is the sfx player's mixer group.
        Assert.Equal(("Sfx_Star", 2f, sound.players[1].mixer), (sfx.clip.name, sfx.pitch, sfx.outputAudioMixerGroup));
        sound.Play(Sound.Sfx.Lose);
        var lose = sound.players[1].audioSource;
        // Stop by id stops only the sources playing that sound, so Lose keeps playing.
        sound.Stop((int)Sound.Sfx.Star);
        Assert.Equal((false, true), (sfx.isPlaying, lose.isPlaying));
        sound.Stop((int)Sound.Sfx.Lose);
        Assert.False(lose.isPlaying);
        // Playing Star maxPlay+1 times must leave every sfx source playing.
        for (int i = 0; i <= sound.Data.maxPlay; i++) sound.Play(Sound.Sfx.Star);
        Assert.All(sound.players[1].audioSources, x => Assert.True(x.isPlaying));
        sound.Stop((int)Sound.Sfx.Star);
        // A button's SoundEvent plays its sound through the same controller and player.
        GameScene.convertor.convert_Btn.GetComponent<SoundEvent>().PlaySound();
        Assert.Equal("Sfx_Coin_Gain", sound.players[1].audioSource.clip.name);

        // After 96 seconds of frames the looping music is still playing.
        EngineHost.Run(96);
        Assert.True(music.isPlaying);
        // Playing Music.none leaves players[0] on a different audio source.
        sound.Play(Sound.Music.none);
        Assert.NotSame(music, sound.players[0].audioSource);

        var toggle = GameScene.settingPage.sound_toggle;
        try
        {
            // Turning the sound toggle off sets the Master mixer value to -80 dB, and turning it
            // back on returns it to 0.
            toggle.isOn = false;
            Assert.True(GameScene.mixer.GetFloat("Master", out float muted) && muted == -80);
        }
        finally { toggle.isOn = true; }
        Assert.True(GameScene.mixer.GetFloat("Master", out float on) && on == 0);
        // Category mute and unmute set the Sfx mixer value to -80 and back to 0.
        sound.MuteCategoryMixer(Sound.Category.Sfx);
        Assert.True(GameScene.mixer.GetFloat("Sfx", out float sfxMuted) && sfxMuted == -80);
        sound.UnMuteCategoryMixer(Sound.Category.Sfx);
        Assert.True(GameScene.mixer.GetFloat("Sfx", out float sfxOn) && sfxOn == 0);
    }

    [Fact]
    public void A_flying_reward_without_a_reward_shower_is_credited_at_once()
    {
        var currencies = Dalsaza.system.Currency.CurrencyManager.Instance;
        var before = currencies.GetCurrency((int)NameCurrency.P1_ShowPlace).nowCount;
        // With the shower removed, AddCurrency must credit the 2 hints at once; the finally block
        // gives GameManager's shower back.
        currencies.RemoveShower();
        try { currencies.AddCurrency(GameScene.Need(NameCurrency.P1_ShowPlace, 2), Vector3.zero, "", ""); }
        finally { currencies.Setshower(GameManager.rewardShower); }
        Assert.Equal(before + 2, currencies.GetCurrency((int)NameCurrency.P1_ShowPlace).nowCount);
    }

    [Fact]
    public void Language_texts_show_the_chosen_languages_string_font_and_material_and_the_choice_is_kept()
    {
        var data = GameScene.languageController.data;
        var shower = GameObject.Find("VideoCoin_Label_txt").GetComponent<Dalsaza.system.Language.LanguageShower>();
        shower.ShowValue();
        Assert.Equal(("تماشای ویدیو", "Vazir SDF", "Fa_Normal"), (shower.text.text, shower.text.font.name, shower.text.fontMaterial.name));
        try
        {
            // value is set to 1 and _value to 0 before OnEnable runs again. With that, the label
            // shows the second language's string, font and material.
            data.index.value = 1;
            data.index._value = 0;
            GameScene.languageController.OnEnable();
            shower.ShowValue();
            Assert.Equal(("Watch Ads", "Roboto SDF", "En_Normal"), (shower.text.text, shower.text.font.name, shower.text.fontMaterial.name));
        }
        finally
        {
            // Setting value back to 0 and redrawing returns the label to the first language for
            // later tests.
            data.index.value = 0;
            shower.ShowValue();
        }
    }
}
