/*
 * Drives a full game process through GameSession, which runs typed commands and returns the
 * printed screen, and checks that screen text and the saved PlayerPrefs.json. Most tests start
 * from a directory made by NewDataDir. The fifth-level test writes PlayerPrefs.json there before
 * starting, and the restart test opens a second session on the same directory. Letters maps each
 * cell to its shown letter and whether it is in place, Answer maps each cell to its solution
 * letter, and Solve lists the swaps that finish the level.
 */
using Xunit;

/// <summary>Start, swaps, win and resume, played through the example as a player does.</summary>
public class PlayTests
{
    /// <summary>
    /// Reads the balance from the first "balances: Coin N" match. When a screen has no such line,
    /// int.Parse throws on the empty group, so a missing balance fails the test instead of reading
    /// as zero.
    /// </summary>
    static int Coins(string screen) =>
        int.Parse(System.Text.RegularExpressions.Regex.Match(screen, @"balances: Coin (\d+)").Groups[1].Value);

    [Fact]
    public void Start_builds_level_one_from_its_file_shuffled_and_saved_with_the_HUD_banner_and_music()
    {
        string dir = GameSession.NewDataDir();
        using var game = new GameSession(dir);
        string s = game.First;
        // The state log must show Init entered before GamePlay.
        Assert.True(s.IndexOf("state _ Init") < s.IndexOf("state _ GamePlay"));
        Assert.Contains("== state: GamePlay", s);
        Assert.Contains("مرحله 1", s);
        // Clue cells print as «text →direction», and a cell with two clues joins them with a
        // slash.
        Assert.Contains("«تازه →down»", s);
        Assert.Contains("«خودم →left / حیوان شیرده →downLeft»", s);
        Assert.Contains("[##]", s);
        var letters = GameSession.Letters(s);
        var answer = GameSession.Answer(s);
        // Shuffling only moves letters, so the sorted shown letters must equal the sorted answer
        // letters. The next line requires at least one letter out of place.
        Assert.Equal(answer.Values.OrderBy(x => x), letters.Values.Select(x => x.letter).OrderBy(x => x));
        Assert.Contains(letters.Values, x => !x.placed);
        Assert.Contains("PowerUp_01_btn PowerUp_02_btn", s);
        Assert.Contains("RequestBannerAd", s);
        Assert.Contains("Music_Matn", s);
        // Starting the level has already written the save key to the data directory.
        Assert.Contains("SavedDataGamePlay", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
    }

    [Fact]
    public void Taps_select_and_drop_a_cell_a_swap_with_none_in_place_costs_the_fee_and_without_it_the_shop_is_offered()
    {
        using var game = new GameSession(GameSession.NewDataDir());
        var answer = GameSession.Answer(game.First);
        var now = GameSession.Letters(game.First);
        // Picks two distinct misplaced cells where neither current letter is the other cell's
        // answer, so swapping them places nothing and the fee applies. First throws if no such
        // pair exists.
        var wrong = now.Keys.Where(k => !now[k].placed).ToList();
        var pair = wrong.SelectMany(a => wrong.Select(b => (a, b)))
            .First(p => p.a != p.b && now[p.b].letter != answer[p.a] && now[p.a].letter != answer[p.b]);

        // A tap selects the cell, shown by * after its bracketed letter. Tapping the same cell
        // again clears the selection.
        Assert.Contains($"[{now[pair.a].letter}]*", game.Send($"tap {pair.a.Item1} {pair.a.Item2}"));
        Assert.DoesNotContain("]*", game.Send($"tap {pair.a.Item1} {pair.a.Item2}"));
        // FirstOrDefault gives (0,0) when nothing is placed, so the guard checks that the key is
        // real and placed before tapping. A placed cell must not become selected.
        var placed = now.Keys.FirstOrDefault(k => now[k].placed);
        if (now.ContainsKey(placed) && now[placed].placed)
            Assert.DoesNotContain("]*", game.Send($"tap {placed.Item1} {placed.Item2}"));

        string s = game.Swap(pair.a, pair.b);
        // With 30 coins after one swap and 0 after three more, the fee is 10 and the start is 40.
        Assert.Equal(30, Coins(s));
        Assert.Equal(now[pair.a].letter, GameSession.Letters(s)[pair.b].letter);
        for (int i = 0; i < 3; i++) s = game.Swap(pair.a, pair.b);
        Assert.Equal(0, Coins(s));
        // After four swaps a's letter is back at a. A fifth swap at 0 coins is refused with the
        // message, and the balance and letters stay put.
        s = game.Swap(pair.a, pair.b);
        Assert.Contains("سکه کافی نداری!", s);
        Assert.Equal(0, Coins(s));
        Assert.Equal(now[pair.a].letter, GameSession.Letters(s)[pair.a].letter);
    }

    [Fact]
    public void The_last_letter_in_place_wins_the_video_adds_to_the_reward_and_collect_credits_it_and_loads_the_next_level()
    {
        using var game = new GameSession(GameSession.NewDataDir());
        string s = game.First;
        // Applying every swap from Solve places the last letter, which opens the win panel in its
        // Wait state.
        foreach (var (a, b) in GameSession.Solve(s)) s = game.Swap(a, b);
        Assert.Contains("[Win Wait]", s);
        Assert.Contains("[Win Show]", game.Send("click Win_Wait_btn"));
        s = game.Send("click Win_Video_btn");
        Assert.Contains("onRewardedAd rewarded", s);
        // Watching the video raises the panel's reward count to 30 before it is collected.
        Assert.Contains("Count_txt: 30", s);
        game.Send("click Win_Collect_btn");
        // The credit and level two appear only after three seconds of scene time.
        s = game.Send("wait 3");
        Assert.Equal(70, Coins(s));
        Assert.Contains("مرحله 2", s);
        Assert.Contains("«گل سرخ →down»", s);
    }

    [Fact]
    public void From_the_fifth_level_random_levels_are_played_and_ads_follow_the_wins()
    {
        string dir = GameSession.NewDataDir();
        // Saved IndexLevel 4 opens at level 5.
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"IndexLevel\": 4}");
        using var game = new GameSession(dir);
        string s = game.First;
        // Levels 5 and 6 are each solved and collected without the video. After the second win the
        // screen shows an interstitial request and level 7.
        for (int level = 5; level <= 6; level++)
        {
            Assert.Contains("مرحله " + level, s);
            foreach (var (a, b) in GameSession.Solve(s)) s = game.Swap(a, b);
            game.Send("click Win_Wait_btn");
            s = game.Send("click Win_Collect_btn");
        }
        Assert.Contains("ShowInterstitialAd", s);
        Assert.Contains("مرحله 7", s);
    }

    [Fact]
    public void Quit_and_start_again_finds_the_same_level_letters_balances_and_tutorial_step()
    {
        string dir = GameSession.NewDataDir();
        string before;
        using (var game = new GameSession(dir))
        {
            var (a, b) = GameSession.Solve(game.First)[0];
            before = game.Swap(a, b);
        }
        // The file is read between the sessions, so the Tutorial step comes from the first
        // session's save.
        string prefs = File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json"));
        using (var game = new GameSession(dir))
        {
            string after = game.First;
            // Letters compares cell by cell, so placed flags must match as well as the letters.
            Assert.Equal(GameSession.Letters(before), GameSession.Letters(after));
            Assert.Equal(Coins(before), Coins(after));
            Assert.Contains("مرحله 1", after);
            string step = System.Text.RegularExpressions.Regex.Match(prefs, "\"Tutorial\": (\\d+)").Groups[1].Value;
            // Starting again must leave the saved tutorial step unchanged.
            Assert.Contains($"\"Tutorial\": {step}", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
        }
    }
}
