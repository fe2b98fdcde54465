// The scene's grid, HUD and currencies (see GameScene.cs).
using Dalsaza.system.Currency;
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;
using static Dalsaza.SpecialData;

public static partial class GameScene
{
    /// <summary>
    /// The built objects are kept in static fields so the other Build methods in these files can
    /// wire them to each other.
    /// </summary>
    public static Camera mainCamera;
    public static Config config;
    public static CurrencyData currencyData;
    public static HUD hud;
    public static GamePlay gamePlay;
    public static LevelManager levelManager;
    public static AdsBannerInterstitial interstitial;
    public static Dalsaza.Server.BannerAdsDalsaza crossBanner;

    /// <summary>The camera and the currencies come first: the others read them in their Awake.</summary>
    static void BuildManagers()
    {
        var cam = mainCamera = Make<Camera>("Main Camera", Root);
        cam.orthographic = true;
        cam.orthographicSize = 7; // CameraTable sets it by the screen's ratio in its Awake
        cam.transform.position = new Vector3(0, 0, -10);

        // The currency data is created in memory rather than loaded. It holds four currencies with
        // starting counts of 40, 2, 2 and 3, and their names are spelled like the NameCurrency
        // members the config below uses.
        currencyData = ScriptableObject.CreateInstance<CurrencyData>();
        currencyData.name = "CurrencyData";
        currencyData.currencies = new[]
        {
            Currency("Coin", 40), Currency("P1_ShowPlace", 2), Currency("P1_ShowRandomPlace", 2), Currency("Heart", 3),
        };
        Make<CurrencyManager>("CurrencyManager", Root).data = currencyData;

        config = ScriptableObject.CreateInstance<Config>();
        config.name = "Config";
        // Each Need pairs a currency with an amount. Here the first reward is 20 coins and a swap
        // costs 10 coins.
        config.firstReward = Need(NameCurrency.Coin, 20);
        config.swapFee = Need(NameCurrency.Coin, 10);
        config.sprites = new[] { Spr("Color_Red"), Spr("Color_Blue") };
        config.srBottle = new[] { Spr("Bottle_Red"), Spr("Bottle_Blue") };
        // The starter levels and the regular levels are separate lists of level file names.
        config.starterLevel = new[] { Level("Level_01.xml"), Level("Level_02.xml"), Level("Level_03.xml") };
        config.levels = new[] { Level("Level_R01.xml"), Level("Level_R02.xml") };
        config.rewardBottleComplete = Need(NameCurrency.Coin, 5);
        config.pricePowerUp_01 = Need(NameCurrency.P1_ShowRandomPlace, 1);
        config.pricePowerUp_02 = Need(NameCurrency.P1_ShowPlace, 1);
        config.items = new[]
        {
            new Config.Item { icon = Spr("Icon_PowerUp_01"), item = Need(NameCurrency.P1_ShowRandomPlace, 3), price = Need(NameCurrency.Coin, 30) },
            new Config.Item { icon = Spr("Icon_PowerUp_02"), item = Need(NameCurrency.P1_ShowPlace, 3), price = Need(NameCurrency.Coin, 30) },
        };
        config.priceExtraChance = Need(NameCurrency.Coin, 30);
        config.srExtraTime = Spr("Icon_ExtraTime");
    }

    /// <summary>
    /// Builds one currency entry with its icon sprite named "Icon_" plus the currency name, for
    /// example "Icon_Heart".
    /// </summary>
    static CurrencyData.Currency Currency(string name, double first)
    {
        var c = new CurrencyData.Currency { name = name, icon = Spr("Icon_" + name), msg = "" };
        // firstCount and noCurrency are written by name through Set. The count is cast to
        // BigDouble first, so a BigDouble is passed rather than a boxed double.
        Set(c, "firstCount", (BreakInfinity.BigDouble)first);
        Set(c, "noCurrency", new UnityEngine.Events.UnityEvent());
        return c;
    }

    /// <summary>
    /// Reads mainCamera and config, so BuildManagers has to run first; otherwise the Add call on
    /// the camera's object fails on null.
    /// </summary>
    static void BuildGame()
    {
        var cam = mainCamera;
        // CameraT and CameraTable go on the camera's own object. GamePlay takes this CameraT.
        var cameraT = Add<CameraT>(cam.gameObject);
        var table = Add<CameraTable>(cam.gameObject);
        // The aspect sizes are set by field name through Set.
        Set(table, "defaultAspect9_16", 5f);
        Set(table, "defaultAspect9_18", 5.5f);
        Set(table, "defaultOrthographicSize", 5f);

        var grid = Obj("Grid", World);
        // The cell template is built under Grid and handed to the place pool as its prefab, with
        // Grid as the parent for pooled cells.
        var cell = Cell(grid);

        levelManager = Make<LevelManager>("LevelManager", World);
        levelManager.config = config;
        gamePlay = Make<GamePlay>("GamePlay", World);
        gamePlay.camera = cameraT;
        gamePlay.config = config;
        gamePlay.size = new Vector2(1, -1);
        gamePlay.pivot = Vector2.zero;
        // GamePlay gets its own copy of the swap fee reference taken from the config, which is 10
        // coins.
        gamePlay.swapFee = config.swapFee;
        gamePlay.poolPlace = new ObjectPool<PlaceController>(0) { prefab = cell, parent = grid.transform, lengthItems = 25 };
        // The level manager gets the play object only after both exist.
        levelManager.gamePlay = gamePlay;

        // The HUD is built after GamePlay and before the reward shower.
        BuildHud();

        var shower = Make<RewardShower>("RewardShower", Canvas);
        // The flying reward item is made with the false flag as a template. The pool below holds
        // up to 8 of them under the shower. The times 0.3 and 0.7 are the item's two timing
        // values.
        var fly = Make<ItemRewardShower>("RewardItem", shower.gameObject, false);
        fly.icon_img = Img("Icon", fly.gameObject);
        fly.count_txt = Txt("Count", fly.gameObject);
        fly.time1 = 0.3f;
        fly.time2 = 0.7f;
        shower.pool = new ObjectPool<ItemRewardShower>(0) { prefab = fly, parent = shower.transform, lengthItems = 8 };
    }

    /// <summary>The grid cell prefab; its arrow objects are named by the dir values the level files use.</summary>
    static PlaceController Cell(GameObject grid)
    {
        // Made with the false flag, like the other pool templates in these files.
        var p = Make<PlaceController>("Cell", grid, false);
        var g = p.gameObject;
        // A 1×1 box collider gives each cell its own hit area in world units.
        p.box = Add<BoxCollider2D>(g);
        p.box.size = new Vector2(1, 1);
        p.selectedObj = Obj("Selected", g);
        p.trueObj = Obj("True", g);
        p.charRoot = Obj("Char", g);
        p.char_txt = Make<RTLTextMeshPro3D>("Char_txt", p.charRoot);
        // Black is the normal colour and white the selected colour.
        p.normalClr = Color.black;
        p.SelectClr = Color.white;
        p.q1Root = Obj("Q1", g);
        p.q1_txt = Make<RTLTextMeshPro3D>("Q1_txt", p.q1Root);
        // The field names keep their own spellings while the objects use the dir names. For
        // example, q1_leftDonw is the object "leftDown" and q1_rigthDown is "rightDown".
        p.q1_down = Obj("down", p.q1Root);
        p.q1_left = Obj("left", p.q1Root);
        p.q1_leftDonw = Obj("leftDown", p.q1Root);
        p.q1_downLeft = Obj("downLeft", p.q1Root);
        p.q1_rigthDown = Obj("rightDown", p.q1Root);
        p.q1_upLeft = Obj("upLeft", p.q1Root);
        p.q2Root = Obj("Q2", g);
        // The top half of a two-clue cell has four arrows (left, upLeft, rightDown, leftDown). The
        // bottom half below has five, adding down and downLeft and leaving out upLeft.
        var top = Obj("Top", p.q2Root);
        p.q2_01_txt = Make<RTLTextMeshPro3D>("Q2_01_txt", top);
        p.q2_01_left = Obj("left", top);
        p.q2_01_upLeft = Obj("upLeft", top);
        p.q2_01_rigthDown = Obj("rightDown", top);
        p.q2_01_leftDonw = Obj("leftDown", top);
        var bottom = Obj("Bottom", p.q2Root);
        p.q2_02_txt = Make<RTLTextMeshPro3D>("Q2_02_txt", bottom);
        p.q2_02_left = Obj("left", bottom);
        p.q2_02_down = Obj("down", bottom);
        p.q2_02_downLeft = Obj("downLeft", bottom);
        p.q2_02_rigthDown = Obj("rightDown", bottom);
        p.q2_02_leftDonw = Obj("leftDown", bottom);
        p.borderRoot = Obj("Border", g);
        // The four border pieces U, D, L and R sit under one Border root.
        p.border_U = Obj("U", p.borderRoot);
        p.border_D = Obj("D", p.borderRoot);
        p.border_L = Obj("L", p.borderRoot);
        p.border_R = Obj("R", p.borderRoot);
        return p;
    }

    static void BuildHud()
    {
        hud = Make<HUD>("HUD", Canvas);
        // Every HUD element is placed under hud.root rather than directly under the HUD object.
        var root = hud.root = Obj("HUD_Root", hud.gameObject);
        // The grid's event trigger: presses on the grid go to the HUD, as the scene wires them.
        var trigger = Make<GridTrigger>("Grid_Trigger", root);
        // Commands.Tap invokes these two events directly, so a tap command reaches the HUD through
        // exactly these listeners.
        trigger.pointerDown.AddPersistentListener(hud.OnMousDownTrigger);
        trigger.pointerUp.AddPersistentListener(hud.OnMousUpTrigger);
        hud.level_txt = Txt("Level_txt", root);
        hud.timer_txt = Txt("Timer_txt", root);
        hud.progesbar_img = Img("ProgressBar", root);
        hud.pause_btn = Btn("Pause_btn", root);
        hud.shop_btn = Btn("Shop_btn", root);
        hud.setting_btn = Btn("Setting_btn", root);
        Counter("Coin_Counter", root, NameCurrency.Coin);

        // rewardLvl is a currency group item made by Shower, an icon plus a count text.
        hud.rewardLvl = Shower("RewardLevel", root);
        hud.trueAni = Add<Animator>(Obj("True_Effect", root));

        hud.powerUp_01 = PowerUp("PowerUp_01_btn", root, NameCurrency.P1_ShowRandomPlace);
        hud.powerUp_02 = PowerUp("PowerUp_02_btn", root, NameCurrency.P1_ShowPlace);
        // The armed marker for power-up 2 starts hidden, with its prompt text as a child.
        hud.powerUp_02_Obj = Obj("PowerUp_02_Armed", root, false);
        Txt("PowerUp_02_Armed_txt", hud.powerUp_02_Obj, "یک خانه را انتخاب کن");

        var joystick = Obj("Joystick", root);
        hud.backJoystick_img = Img("Joystick_Back", joystick);
        hud.handle_img = Img("Joystick_Handle", hud.backJoystick_img.gameObject);
        hud.posDefault = new Vector2(0.5f, 0.15f);
        // The four corner objects of the joystick all start inactive.
        hud.RU = Obj("RU", joystick, false);
        hud.RD = Obj("RD", joystick, false);
        hud.LU = Obj("LU", joystick, false);
        hud.LD = Obj("LD", joystick, false);
    }

    static PowerUpShower PowerUp(string name, GameObject parent, NameCurrency type)
    {
        // The PowerUpShower sits on its button's own object. Each use costs one of the given
        // currency.
        var b = Btn(name, parent);
        var p = Add<PowerUpShower>(b.gameObject);
        p.use_btn = b;
        p.allowBuy = true;
        p.price = Need(type, 1);
        // The counter's name is derived from the button's name, so "PowerUp_01_btn" gives
        // "PowerUp_01_Counter". It is placed under the button.
        Counter(name.Replace("_btn", "_Counter"), b.gameObject, type);
        return p;
    }

    /// <summary>A currency counter: its text counts up to the balance.</summary>
    public static CurrencyShowerController Counter(string name, GameObject parent, NameCurrency type)
    {
        var c = Make<CurrencyShowerController>(name, parent);
        c.currency = Name(type);
        c.shower_Txt = Txt("Count_txt", c.gameObject);
        // time is the count-up duration given to the counter.
        c.time = 1;
        return c;
    }

    /// <summary>
    /// Reads interstitial and crossBanner, which BuildAds and BuildCrossBanner assign. If it runs
    /// before them, the manager gets null for both.
    /// </summary>
    static void BuildGameManager()
    {
        var gm = Make<GameManager>("GameManager", Root);
        // countShowAds is set to 2.
        gm.countShowAds = 2;
        gm.banner = interstitial;
        gm.bravomexAds = crossBanner;
    }
}

/// <summary>The grid's event trigger (the engine's EventTrigger on the grid): pointer down and up events.</summary>
public class GridTrigger : MonoBehaviour
{
    /// <summary>
    /// Both events are created in their initializers, so they are never null when Commands.Tap
    /// invokes them, even with no listeners.
    /// </summary>
    public UnityEngine.Events.UnityEvent pointerDown = new UnityEngine.Events.UnityEvent();
    public UnityEngine.Events.UnityEvent pointerUp = new UnityEngine.Events.UnityEvent();
}
