/*
 * Plays the server features through GameSession screens: guest sign-in and the leaderboard, the
 * gift panel of other games, and the cross-promotion banner. The checks read the request and reply
 * text printed on screen and the coin balance. Section cuts out one panel's indented lines after
 * its [Name] header. ServerCallTests instead shares the SceneFixture scene and calls components
 * directly for the country look-up and the error paths. Printed captures console output while an
 * action and a scene wait run. Those tests change PlayerPrefs, GameCenter.key and GAME_WEB_BASE
 * and restore them in finally blocks, since later tests share the scene.
 */
using System.Text.RegularExpressions;
using Dalsaza.system.Ads;
using Dalsaza.system.Server;
using UnityEngine;
using Xunit;

/// <summary>The game server and the cross-promotion panel and banner on the stand-in server, played through the example.</summary>
public class ServerTests
{
    static int Coins(string screen) => int.Parse(Regex.Match(screen, @"balances: Coin (\d+)").Groups[1].Value);

    /// <summary>
    /// Takes only the consecutive lines starting with two spaces right after the header. An absent
    /// section gives an empty string.
    /// </summary>
    static string Section(string screen, string name) => Regex.Match(screen, @"\[" + name + @"\]\r?\n((?:  .*\r?\n)+)").Groups[1].Value;

    [Fact]
    public void First_start_signs_in_as_a_guest_and_keeps_the_token_the_board_shows_rows_and_the_players_rank()
    {
        string dir = GameSession.NewDataDir();
        using (var game = new GameSession(dir))
        {
            // With no saved token, the first start signs in as a guest and prints Key updated. The
            // second session on the same directory reuses the token and does not.
            Assert.Contains("Key updated", game.First);
            string sent = game.Send("call LeaderBord SendScoreTest");
            // The sent score is read from the reply and must appear in the board's first row,
            // followed by the player's own row at rank 1 with 500.
            string score = Regex.Match(sent, @"Score : (\d+)").Groups[1].Value;
            Assert.Contains("\"userRank\":1", sent);
            string board = Section(game.Send("call LeaderBord ShowLeaderBordTest"), "LeaderBord");
            Assert.Contains($"Rank_txt: 1  Name_txt: Guest1  Score_txt: {score}  Rank_txt: 1  Name_txt: ME  Score_txt: 500", board);
            // The loading text must be gone once rows are shown.
            Assert.DoesNotContain("LeaderBord_Loading_txt", board);
        }
        using (var again = new GameSession(dir))
        {
            Assert.DoesNotContain("Key updated", again.First);
            Assert.Contains("{\"status\":\"successful\"", again.Send("call LeaderBord SendScoreTest"));
        }
    }

    [Fact]
    public void Panel_lists_the_other_games_install_opens_the_store_claim_pays_once_and_is_reported_then_play_launches()
    {
        string dir = GameSession.NewDataDir();
        using var game = new GameSession(dir);
        // The gift button appears after one second.
        Assert.Contains("Gift_btn", game.Send("wait 1"));
        string panel = Section(game.Send("click Gift_btn"), "Gift");
        // The panel lists three games with install buttons, excludes one named title, and caches
        // the first game's icon as a file in the data directory.
        Assert.Equal(3, Regex.Matches(panel, "Gift_Install_btn").Count);
        Assert.Contains("Gift_Name_txt: رنگ‌بازی", panel);
        Assert.DoesNotContain("جدول کلمات", panel);
        Assert.True(File.Exists(Path.Combine(dir, "rangbazi-icon")));

        // Install opens the store URL. After the package is installed, losing and regaining focus
        // makes the row offer Claim.
        Assert.Contains("OpenURL: https://myket.ir/app/ir.example.rangbazi", game.Send("click Gift_Install_btn"));
        game.Send("install ir.example.rangbazi");
        game.Send("focus off");
        Assert.Contains("Gift_Claim_btn", game.Send("focus on"));
        string claim = game.Send("click Gift_Claim_btn");
        // The claim reports an install count of 1 and shows the reward window. Two seconds later
        // the balance is 80.
        Assert.Contains("\"GameName\":\"رنگ‌بازی\",\"View\":0,\"Click\":0,\"Install\":1", claim);
        Assert.Contains("[RewardShower]", claim);
        Assert.Equal(80, Coins(game.Send("wait 2")));

        // On the next focus the row offers Play instead of Claim, and launching the game leaves
        // the balance at 80.
        game.Send("focus off");
        string back = Section(game.Send("focus on"), "Gift");
        Assert.DoesNotContain("Gift_Claim_btn", back);
        Assert.Contains("Gift_Play_btn", back);
        string play = game.Send("click Gift_Play_btn");
        Assert.Contains("startActivity: launch ir.example.rangbazi", play);
        Assert.Equal(80, Coins(play));
    }

    [Fact]
    public void Banner_every_second_show_offers_a_game_not_installed_close_waits_close_and_click_are_counted_and_the_install_reported()
    {
        using var game = new GameSession(GameSession.NewDataDir());
        // Two of the three games are installed. The first Show call shows no banner after the
        // wait, and only the second call does.
        game.Send("install ir.example.rangbazi");
        game.Send("install ir.example.shahrsaz");
        game.Send("call CrossBanner Show");
        Assert.DoesNotContain("[CrossBanner]", game.Send("wait 1.5"));
        game.Send("call CrossBanner Show");
        string shown = game.Send("wait 1.5");
        // The banner offers the one game not installed and lists its portrait and icon downloads.
        // The close button is shown in parentheses.
        Assert.Contains("CrossBanner_Name_txt: مسابقه واژه‌ها", shown);
        Assert.Contains("----> vajehrace-portrait", shown);
        Assert.Contains("----> vajehrace-icon", shown);
        Assert.Contains("(CrossBanner_Close_btn)", shown);
        // Close is refused at first. After three seconds it hides the banner and reports one view
        // with no click.
        Assert.Contains("can't be clicked now", game.Send("click CrossBanner_Close_btn"));
        game.Send("wait 3");
        string closed = game.Send("click CrossBanner_Close_btn");
        Assert.Contains("\"View\":1,\"Click\":0,\"Install\":0", closed);
        Assert.DoesNotContain("[CrossBanner]", closed);

        // A second show followed by a click opens the store page and reports two views and one
        // click.
        game.Send("call CrossBanner ShowAds");
        game.Send("wait 1.5");
        string click = game.Send("click CrossBanner_Click_btn");
        Assert.Contains("OpenURL: myket://details?id=ir.example.vajehrace", click);
        Assert.Contains("\"View\":2,\"Click\":1,\"Install\":0", click);
        // Installing the clicked game and refocusing reports the install.
        game.Send("install ir.example.vajehrace");
        game.Send("focus off");
        string back = game.Send("focus on");
        Assert.Contains("\"View\":2,\"Click\":1,\"Install\":1", back);
        Assert.Contains("Reset Data", back);
    }
}

/// <summary>Calls after the scene has loaded: the country look-up and the error paths of the game server, the panel and the banner.</summary>
[Collection("scene")]
public class ServerCallTests
{
    readonly SceneFixture scene;
    public ServerCallTests(SceneFixture fixture) => scene = fixture;

    /// <summary>
    /// Redirects Console.Out during the action plus a scene wait, formatting the seconds with a
    /// dot. The old writer is restored even if the action throws.
    /// </summary>
    string Printed(Action action, float seconds = 0.1f)
    {
        var before = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { action(); scene.Run("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        finally { Console.SetOut(before); }
        return text.ToString();
    }

    [Fact]
    public void CheckCountry_answers_from_the_servers_look_up_on_the_singleton_that_follows_a_destroyed_one()
    {
        // After one is destroyed and a frame passes, the next Ads_Video created becomes Instance.
        UnityEngine.Object.Destroy(new GameObject("Ads_Video").AddComponent<Ads_Video>().gameObject);
        scene.Run("wait 0.1");
        var ads = new GameObject("Ads_Video").AddComponent<Ads_Video>();
        Assert.Same(ads, Ads_Video.Instance);
        Ads_Video.CountryData data = null;
        // CheckCountry passes its parsed reply to the callback, which here holds status fail and
        // query 127.0.0.1.
        Printed(() => ads.StartCoroutine(ads.CheckCountry(d => data = d)));
        UnityEngine.Object.Destroy(ads.gameObject);
        Assert.Equal("fail", data.status);
        Assert.Equal("127.0.0.1", data.query);
    }

    [Fact]
    public void A_bad_token_or_an_unknown_package_takes_the_codes_error_path()
    {
        // A score with a bad token is refused and the board held stays.
        string token = PlayerPrefs.GetString("ldknawoin_159");
        var board = GameScene.leaderBord.dataLeader;
        GameCenter.key = "bad";
        string s;
        try { s = Printed(() => GameScene.leaderBord.SendScore(10, LeaderBord.ScoreType.score_1)); }
        finally { GameCenter.key = token; }
        Assert.Contains("\"status\":\"failed\"", s);
        Assert.Same(board, GameScene.leaderBord.dataLeader);

        // A claim the server does not know is reported as an error; the reward paid stays and the row offers play.
        var row = UnityEngine.Object.Instantiate(GameScene.giftApp.poolItem.prefab);
        row.game = new GiftDalsazaInstallApp.Game { Package = "ir.example.unknown" };
        s = Printed(row.Claim, 2);
        // Read before the row is destroyed below.
        bool play = row.play_Obj.activeSelf;

        // An icon or a banner image that fails to download is neither cached nor counted as loaded.
        bool loaded = false;
        // The row is activated so its download coroutine can start. Neither failed download calls
        // back or leaves a file named lost.
        row.gameObject.SetActive(true);
        Printed(() => row.DownloadSprite("https://adserver.example/img/lost/icon.png", row.icon_img, () => loaded = true));
        var banner = GameScene.crossBanner;
        Printed(() => banner.DownloadSprite("https://adserver.example/img/lost/photo.png", banner.banner_img, () => loaded = true));
        UnityEngine.Object.Destroy(row.gameObject);
        Assert.False(loaded);
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "lost")) || File.Exists(Application.persistentDataPath + "lost"));
        Assert.Contains("no game with package ir.example.unknown", s);
        Assert.Contains("Error!", s);
        // Despite the error the claim flag stays 1 and the row offers Play, so the reward is not
        // paid again.
        Assert.Equal(1, PlayerPrefs.GetInt("ir.example.unknown_Claimed"));
        Assert.True(play);

        // An install after a banner click that the server refuses stays pending for the next focus.
        PlayerPrefs.SetString("ClickedGame", "ir.example.unknown");
        AndroidDevice.Install("ir.example.unknown");
        // The refused report leaves ClickedGame set for the next focus. The package is uninstalled
        // in finally, and the key is cleared afterwards for later tests.
        try { s = Printed(GameScene.crossBanner.ChekInstall); }
        finally { AndroidDevice.Uninstall("ir.example.unknown"); }
        Assert.Contains("Error!", s);
        Assert.Equal("ir.example.unknown", PlayerPrefs.GetString("ClickedGame"));
        GameScene.crossBanner.CleadCashClickedGame();
    }

    [Fact]
    public void With_the_server_down_sign_in_and_the_board_end_their_loading_and_a_reused_row_shows_its_users_name()
    {
        // Binding port 0 and then stopping gives a local port nothing listens on, so requests to
        // it cannot connect.
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        string down = "http://127.0.0.1:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        string web = Environment.GetEnvironmentVariable("GAME_WEB_BASE"), token = PlayerPrefs.GetString("ldknawoin_159");
        var board = GameScene.leaderBord;
        var held = board.dataLeader;
        Environment.SetEnvironmentVariable("GAME_WEB_BASE", down);
        try
        {
            // With no token and no server, sign-in still ends its loading and leaves the player
            // unregistered.
            PlayerPrefs.SetString("ldknawoin_159", "");
            Printed(GameScene.gameCenter.user.Init);
            Assert.False(GameCenter.loading);
            Assert.False(GameCenter.IsRegister);
            // The failed board request hides the loading panel and keeps the held data.
            Printed(board.ShowLeaderBordTest);
            Assert.False(board.loading_Panel.activeSelf);
            Assert.Same(held, board.dataLeader);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_WEB_BASE", web);
            PlayerPrefs.SetString("ldknawoin_159", token);
            // The board panel opened here is hidden for later tests.
            board.leaderBord_Panel.SetActive(false);
        }

        // One pooled row shows a user with empty data, then is reused for a user with avatar data.
        // After Hide it must still hold the second user's name.
        var row = board.poolShower.EmptyObject;
        row.Show(new LeaderBord.LeagueLeaderBord { user = new LeaderBord.UserLeaderBord { username = "Sara", data = "" }, score_1 = 5 }, 1);
        row.Show(new LeaderBord.LeagueLeaderBord { user = new LeaderBord.UserLeaderBord { username = "Reza", data = "{\"avatar\": 2}" }, score_1 = 3 }, 2);
        row.Hide();
        Assert.Equal("Reza", row.name_txt.text);
    }
}
