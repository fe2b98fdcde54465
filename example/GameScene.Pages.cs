// The scene's pages under the Canvas (see GameScene.cs).
using System;
using Dalsaza.Controller.Rate;
using Dalsaza.system.Currency;
using Dalsaza.system.Shop;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Dalsaza.SpecialData;

public static partial class GameScene
{
    /// <summary>The master mixer the sound toggle mutes; the sound controller uses the same one.</summary>
    public static AudioMixer mixer = new AudioMixer("MasterMixer");

    public static MainMenu mainMenu;
    public static PreLevel preLevel;
    public static Win win;
    public static GameOver gameOver;
    public static ExtraChance extraChanceTime, extraChanceBomb;
    public static PausePage pausePage;
    public static SettingPage settingPage;
    public static EnergyPage energyPage;
    public static EnergySystem energySystem;
    public static BuyPowerUpPage buyPowerUpPage;
    public static ShopManager shop;
    public static Rate rate;
    public static MessageController message;
    /// <summary>
    /// The coin amount both the win video and the game-over video pay.
    /// </summary>
    const double VideoBonus = 10;

    /// <summary>
    /// The order matters. GameOver copies a value from win, so BuildWin comes first. The
    /// extra-chance and buy pages read config, so BuildManagers must have run.
    /// </summary>
    static void BuildPages()
    {
        BuildMainMenu();
        BuildPreLevel();
        BuildWin();
        BuildGameOver();
        // The two extra-chance pages share one builder and differ only in name, state and question
        // text.
        extraChanceTime = ExtraChancePage("ExtraChanceTime", GameManager.State.ExtraChanceTime, "وقت تمام شد! با سکه ادامه می‌دهی؟");
        extraChanceBomb = ExtraChancePage("ExtraChanceBomb", GameManager.State.ExtraChanceBomb, "بمب منفجر شد! با سکه ادامه می‌دهی؟");
        BuildPause();
        BuildSetting();
        BuildEnergy();
        BuildBuyPowerUp();
        BuildShop();
        BuildRate();
        BuildMessage();
    }

    /// <summary>A page object under the Canvas with its root child (inactive unless said).</summary>
    static T Page<T>(string name, bool rootActive = false) where T : PageStructure
    {
        // T has to derive from PageStructure, which supplies the root field set here.
        var page = Make<T>(name, Canvas);
        // The root's name is the page's name plus "_Root", for example "MainMenu_Root".
        page.root = Obj(name + "_Root", page.gameObject, rootActive);
        return page;
    }

    static CurrencyGroupShower_Item Shower(string name, GameObject parent)
    {
        var s = Make<CurrencyGroupShower_Item>(name, parent);
        s.icon_img = Img("Icon", s.gameObject);
        s.count_Txt = Txt("Count_txt", s.gameObject);
        return s;
    }

    /// <summary>A rewarded-video unit: its button shows the video through the AdsController.</summary>
    static AdsUnit Video(string name, GameObject parent, string zone, CurrencyManager.CurrencyNeeded reward)
    {
        // Each video unit may be shown up to 3 times. The zone string goes into the unit's id
        // field, and the reward is what the video pays.
        var ad = Make<AdsUnit>(name, parent);
        ad.tapsellUnitId = zone;
        ad.maxShow = 3;
        ad.reward = reward;
        // The button, its label and the count text are named from the unit's name, for example
        // "Win_Video_btn".
        ad.button = Btn(name + "_btn", ad.gameObject);
        ad.Shower_txt = Txt(name + "_txt", ad.button.gameObject);
        ad.count_txt = Txt(name + "_Count_txt", ad.gameObject);
        return ad;
    }

    static void BuildMainMenu()
    {
        var p = mainMenu = Page<MainMenu>("MainMenu");
        var r = p.root;
        p.level_txt = Txt("MainMenu_Level_txt", r);
        p.play_btn = Btn("MainMenu_Play_btn", r);
        p.shop_btn = Btn("MainMenu_Shop_btn", r);
        p.openShop_btn = Btn("MainMenu_OpenShop_btn", r);
        // The coin counter and, below, the heart counter are children of their buttons, so each is
        // shown and hidden with its button.
        Counter("MainMenu_Coin_Counter", p.openShop_btn.gameObject, NameCurrency.Coin);
        p.heart_btn = Btn("MainMenu_Heart_btn", r);
        Counter("MainMenu_Heart_Counter", p.heart_btn.gameObject, NameCurrency.Heart);
        p.setting_btn = Btn("MainMenu_Setting_btn", r);
    }

    static void BuildPreLevel()
    {
        var p = preLevel = Page<PreLevel>("PreLevel");
        var r = p.root;
        p.config = config;
        p.level_txt = Txt("PreLevel_Level_txt", r);
        // The first booster costs 1 P1_ShowRandomPlace and the second costs 3 P1_ShowPlace.
        p.booster_01 = Booster("PreLevel_Booster01", r, Need(NameCurrency.P1_ShowRandomPlace, 1));
        p.booster_02 = Booster("PreLevel_Booster02", r, Need(NameCurrency.P1_ShowPlace, 3));
        p.play_btn = Btn("PreLevel_Play_btn", r);
        p.cancel_btn = Btn("PreLevel_Cancel_btn", r);
    }

    static BoosterSelectedUI Booster(string name, GameObject parent, CurrencyManager.CurrencyNeeded price)
    {
        var b = Make<BoosterSelectedUI>(name, parent);
        b.price = price;
        // A booster starts UnSelected, with its lock and selected markers hidden and its count
        // shown.
        b.state = BoosterSelectedUI.State.UnSelected;
        b.select_btn = UiBtn(name + "_btn", b.gameObject);
        b.lockObj = Obj("Lock", b.gameObject, false);
        b.selectObj = Obj("Selected", b.gameObject, false);
        b.countObj = Obj("Count", b.gameObject);
        Counter(name + "_Counter", b.countObj, price.type);
        // The price label is "x" followed by the amount, so a price of 3 reads "x3".
        Txt(name + "_Price_txt", b.gameObject, "x" + price.count);
        return b;
    }

    static void BuildWin()
    {
        // Win is the only page here built with its root active.
        var p = win = Page<Win>("Win", true);
        var r = p.root;
        p.animator = Add<Animator>(p.gameObject);
        Txt("Win_Title_txt", r, "آفرین! مرحله تمام شد");
        p.reward = Shower("Win_Reward", r);
        p.wait_btn = UiBtn("Win_Wait_btn", r);
        p.mainMenu_btn = Btn("Win_Collect_btn", r);
        // Btn returns a wrapper whose btn field is the Button; the collect press calls the page's
        // own MainMenu.
        p.mainMenu_btn.btn.onClick.AddPersistentListener(p.MainMenu);
        p.x2Reward = false;
        // VideoBonus gives this video 10 coins.
        p.ad = Video("Win_Video", r, "win_extra_reward", Need(NameCurrency.Coin, VideoBonus));
    }

    static void BuildGameOver()
    {
        var p = gameOver = Page<GameOver>("GameOver");
        var r = p.root;
        Txt("GameOver_Title_txt", r, "باختی!");
        p.reward = Shower("GameOver_Reward", r);
        p.mainMenu_btn = Btn("GameOver_Collect_btn", r);
        p.mainMenu_btn.btn.onClick.AddPersistentListener(p.MainMenu);
        // GameManager.AddReward reads win's x2Reward and ad reward, so these match win's.
        p.x2Reward = win.x2Reward;
        p.ad = Video("GameOver_Video", r, "gameover_extra_reward", Need(NameCurrency.Coin, VideoBonus));
    }

    /// <summary>
    /// state tells the page which game state it answers. Both pages price the extra chance from
    /// config.priceExtraChance, which is 30 coins.
    /// </summary>
    static ExtraChance ExtraChancePage(string name, GameManager.State state, string question)
    {
        var p = Page<ExtraChance>(name);
        var r = p.root;
        p.state = state;
        Txt(name + "_txt", r, question);
        p.reward = Shower(name + "_Price", r);
        p.yes_btn = Btn(name + "_Yes_btn", r);
        p.no_btn = Btn(name + "_No_btn", r);
        p.rewardValue = config.priceExtraChance;
        return p;
    }

    static void BuildPause()
    {
        var p = pausePage = Page<PausePage>("PausePage");
        Txt("Pause_Title_txt", p.root, "توقف");
        p.continue_btn = Btn("Pause_Continue_btn", p.root);
        p.mainMenu_btn = Btn("Pause_MainMenu_btn", p.root);
    }

    static void BuildSetting()
    {
        var p = settingPage = Page<SettingPage>("SettingPage");
        var r = p.root;
        Txt("Setting_Title_txt", r, "تنظیمات");
        Txt("Setting_Sound_txt", r, "صدا");
        // The toggle command finds this control by its object name, Setting_Sound_toggle.
        p.sound_toggle = Make<Toggle>("Setting_Sound_toggle", r);
        p.back_btn = Btn("Setting_Back_btn", r);
        p.telegram = "https://t.me/dalsaza";
        p.eitaa = "https://eitaa.com/dalsaza";
        p.tel_btn = Btn("Setting_Telegram_btn", r);
        p.eitaa_btn = Btn("Setting_Eitaa_btn", r);
    }

    static void BuildEnergy()
    {
        // The lives on screen: the heart count, the refill timer and the button opening the energy page.
        var lives = Obj("Lives", Canvas);
        var e = energySystem = Add<EnergySystem>(lives);
        e.type = Name(NameCurrency.Heart);
        // Capacity is 5 hearts, with a refill interval of 60.
        e.capecity = 5;
        e.timeFillHeart = 60;
        Counter("Lives_Heart_Counter", lives, NameCurrency.Heart);
        e.openPanel = Btn("Lives_btn", lives);
        Make<EnergySystemTimer>("Lives_Timer", lives).timer_txt = Txt("Lives_Timer_txt", lives);

        var p = energyPage = Page<EnergyPage>("EnergyPage");
        var r = p.root;
        Txt("EnergyPage_Title_txt", r, "جان‌ها را پر کن");
        // Filling the lives costs 20 coins.
        p.priceEnergy = Need(NameCurrency.Coin, 20);
        p.showerPrice = Shower("EnergyPage_Price", r);
        p.fill_txt = Txt("EnergyPage_Full_txt", r, "جان‌ها پر است");
        p.fill_btn = Btn("EnergyPage_Fill_btn", r);
        p.back_btn = Btn("EnergyPage_Back_btn", r);
        // The page and the energy system are linked both ways, so each can reach the other.
        p.energy = energySystem;
        energySystem.panel = p;
    }

    static void BuildBuyPowerUp()
    {
        var p = buyPowerUpPage = Page<BuyPowerUpPage>("BuyPowerUpPage");
        var r = p.root;
        Txt("BuyPowerUp_Title_txt", r, "خرید کمکی");
        p.icon_img = Img("BuyPowerUp_Icon", r);
        p.count_txt = Txt("BuyPowerUp_Count_txt", r);
        p.showerPrice = Shower("BuyPowerUp_Price", r);
        // The buy page sells only config.items[0]: 3 P1_ShowRandomPlace for 30 coins.
        p.price = config.items[0].price;
        p.item = config.items[0].item;
        p.fill_btn = Btn("BuyPowerUp_Buy_btn", r);
        p.back_btn = Btn("BuyPowerUp_Back_btn", r);
    }

    static void BuildShop()
    {
        var p = shop = Page<ShopManager>("Shop");
        var r = p.root;
        // The store type field is read by reflection so that its enum type need not be named here.
        // Enum.Parse then turns the member name into that type and throws if the name is not a
        // member.
        var storeType = typeof(ShopManager).GetField("storeType", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        Set(p, "storeType", Enum.Parse(storeType.FieldType, "Myket"));
        Txt("Shop_Title_txt", r, "فروشگاه");
        p.rialIcon = Spr("Icon_Rial");
        p.telegramIcon = Spr("Icon_Telegram");
        p.back_btn = Btn("Shop_Back_btn", r);
        // Pack 2 is marked best-selling. Each pack lists one to three rewards.
        p.items = new[]
        {
            Pack(r, 1, "dalsaza_coin_100", 19900, false, Need(NameCurrency.Coin, 100)),
            Pack(r, 2, "dalsaza_coin_300", 49900, true, Need(NameCurrency.Coin, 300), Need(NameCurrency.P1_ShowRandomPlace, 3)),
            Pack(r, 3, "dalsaza_coin_1000", 99900, false, Need(NameCurrency.Coin, 1000), Need(NameCurrency.P1_ShowRandomPlace, 5), Need(NameCurrency.P1_ShowPlace, 5)),
        };
    }

    /// <summary>A shop pack: its product id, price in rials and contents, shown by its row.</summary>
    static ShopManager.Item Pack(GameObject parent, int n, string productId, float price, bool best, params CurrencyManager.CurrencyNeeded[] reward)
    {
        // Every object in the row is named from "Shop_Pack" plus n, for example "Shop_Pack2_btn".
        var name = "Shop_Pack" + n;
        var row = Make<ItemShopController>(name, parent);
        var g = row.gameObject;
        row.icon = Img(name + "_Icon", g);
        row.iconMoney_img = Img(name + "_Money", g);
        row.priceTxt = Txt(name + "_Price_txt", g);
        row.bestselling = Obj(name + "_Best", g, false);
        Txt(name + "_Best_txt", row.bestselling, "پرفروش");
        // Every row gets three reward sub-rows, whatever the number of rewards in the pack.
        row.countRewardTxt = new ItemSubShowerShop[3];
        for (int i = 0; i < row.countRewardTxt.Length; i++)
        {
            var sub = row.countRewardTxt[i] = Make<ItemSubShowerShop>(name + "_Reward" + (i + 1), g);
            sub.icon_img = Img("Icon", sub.gameObject);
            sub.count_txt = Txt("Count_txt", sub.gameObject);
        }
        row.buyBtn = Btn(name + "_btn", g);
        var item = new ShopManager.Item
        {
            name = productId, icon = Spr("Icon_Pack" + n), price = price, priceTelegram = (int)(price / 10), reward = reward, item = row, Bestselling = best,
        };
        // The row and its item refer to each other.
        row.item = item;
        return item;
    }

    static void BuildRate()
    {
        var p = rate = Page<Rate>("Rate");
        var r = p.root;
        // countShow for the rate page is 3.
        p.countShow = 3;
        Txt("Rate_txt", r, "از بازی خوشت اومد؟ به ما امتیاز بده!");
        p.accept_btn = Btn("Rate_Accept_btn", r);
        p.cancel_btn = Btn("Rate_Cancel_btn", r);
        p.close_btn = Btn("Rate_Close_btn", r);
    }

    static void BuildMessage()
    {
        // The message controller is not a Page. Its buttons are plain UI buttons made by UiBtn,
        // not Btn wrappers.
        var m = message = Make<MessageController>("Message", Canvas);
        m.panel = Obj("Message_Panel", m.gameObject);
        m.message_txt = Txt("Message_txt", m.panel);
        m.submit_btn = UiBtn("Message_Submit_btn", m.panel);
        m.cancel_btn = UiBtn("Message_Cancel_btn", m.panel);
    }
}
