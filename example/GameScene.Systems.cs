// The scene's systems (see GameScene.cs): sound, language, tutorial, ads, effects, global mission, currency
// group and converter, reward wheel, achievements, game server and leaderboard, cross-promotion panel and banner.
using System;
using System.Linq;
using Dalsaza.Client.Sound;
using Dalsaza.Server;
using Dalsaza.system.Achievement;
using Dalsaza.system.Currency;
using Dalsaza.system.Language;
using Dalsaza.system.Server;
using Dalsaza.system.Spiner;
using Dalsaza.Tool.Number;
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using static Dalsaza.SpecialData;
using WheelTimer = Dalsaza.Tool.Timer.Timer;

public static partial class GameScene
{
    public static SoundController soundController;
    public static TutorialManager tutorialManager;
    public static AdsController adsController;
    public static AdsBanner nativeAd;
    public static EffectManager effectManager;
    public static GlobalMission globalMission;
    public static CurrencyGroupShower currencyGroup;
    public static CurrencyConvertorController convertor;
    public static Spiner spiner;
    public static Achievement achievement;
    public static AchievementUI achievementUI;
    public static LanguageController languageController;
    public static GameCenter gameCenter;
    public static LeaderBord leaderBord;
    public static GiftDalsazaInstallApp giftApp;

    /// <summary>
    /// Non-UI systems go under the Systems object below Root. The side-bar buttons for video,
    /// converter, wheel, achievements, leaderboard and gift go under SideBar on the Canvas.
    /// </summary>
    static GameObject systems, sideBar;

    /// <summary>
    /// Both containers are made before any builder that uses them. BuildAds also sets interstitial
    /// and BuildCrossBanner sets crossBanner, and BuildGameManager reads both.
    /// </summary>
    static void BuildSystems()
    {
        systems = Obj("Systems", Root);
        sideBar = Obj("SideBar", Canvas);
        BuildSound();
        BuildLanguage();
        BuildTutorial();
        BuildAds();
        BuildEffects();
        BuildGlobalMission();
        BuildCurrencyExtras();
        BuildWheel();
        BuildAchievements();
        BuildGameCenter();
        BuildGiftApp();
        BuildCrossBanner();
    }

    // ---- Sound: category * 1000 + item, as SpecialData.Sound's enums number them.

    static void BuildSound()
    {
        var data = ScriptableObject.CreateInstance<SoundData>();
        data.name = "Data_Sound";
        // maxPlay is set to 16.
        data.maxPlay = 16;
        data.categories = new[]
        {
            SoundCategory(Sound.Category.Music, typeof(Sound.Music), m => m == "Matn" ? 95f : 0.1f, m => m == "Matn"),
            SoundCategory(Sound.Category.Sfx, typeof(Sound.Sfx), SfxLength, m => false),
        };
        // SaveData runs only after the categories are filled in.
        data.SaveData();
        soundController = Make<SoundController>("SoundController", systems);
        // The controller uses the same static mixer the sound toggle mutes.
        soundController.mainMixer = mixer;
        soundController.Data = data;
    }

    static SoundController.SoundCategory SoundCategory(Sound.Category category, Type ids, Func<string, float> length, Func<string, bool> loop)
    {
        // Each category gets one mixer group named after it under the master mixer.
        var group = new AudioMixerGroup(category.ToString(), mixer);
        return new SoundController.SoundCategory
        {
            name = category.ToString(),
            mixer = group,
            sounds = Enum.GetNames(ids).Select(n => new SoundController.Sound
            {
                name = n,
                loop = loop(n),
                volume = category == Sound.Category.Music ? 0.6f : 1f,
                pitch = 1,
                clips = new[] { new AudioClip(category + "_" + n, length(n)) },
            }).ToArray(),
        };
    }

    /// <summary>
    /// Gives the clip length for a sound-effect id. Any name not listed, such as Win_2's
    /// neighbours, falls to 2.5, while "Coin_Gain" gets 0.4.
    /// </summary>
    static float SfxLength(string id)
    {
        switch (id)
        {
            case "none": case "Tap": return 0.1f;
            case "Rolling": return 0.08f;
            case "Click": return 0.15f;
            case "Coin_Drop": return 0.3f;
            case "Coin_Gain": return 0.4f;
            case "True": case "False": return 0.5f;
            case "Star": return 0.6f;
            case "GiveRewardRolling": return 1f;
            case "Start_Level": return 1.2f;
            case "Win_2": return 1.8f;
            case "Lose": return 2f;
            default: return 2.5f;
        }
    }

    // ---- Language: one word per id, ids counted per category from category * 1000.

    static readonly string[] wordsFa =
    {
        "بازی", "نبرد", "شکست دشمن", "سرباز اول", "سرباز دوم", "سرباز سوم", "ساخت نیرو", "تماشای ویدیو", "جایزه روزانه",
        "کارت", "کارت‌ها", "فروشگاه", "در حال بارگذاری", "ارتقاها", "تکامل", "تکامل بده", "دوران", "تولید غذا",
        "سلامت پایگاه", "مرحله", "برای نیروهای بهتر تکامل بده", "تکامل پیشرفتت را از نو شروع می‌کند", "سکه‌های جمع‌شده",
        "ارتقا", "قدرت همه نیروها", "جان همه نیروها", "سکه", "باختی", "بردی", "دریافت جایزه", "دریافت", "سفر به دوران بعد",
        "برو", "توقف", "منوی اصلی", "ادامه", "تنظیمات", "صدا", "تماس با ما", "تلگرام", "ایتا", "جزئیات سفر", "تبدیل",
    };

    static void BuildLanguage()
    {
        var main = ScriptableObject.CreateInstance<LanguageMainData>();
        main.name = "Language_Config";
        // The material names come straight from MaterialLanguage's member names.
        main.materials = Enum.GetNames(typeof(MaterialLanguage));
        // Fa takes its Default words from wordsFa. En passes null, so every En word's value is its
        // own id name.
        main.datas = new[] { LanguagePack("Fa", "Vazir SDF", i => wordsFa[i]), LanguagePack("En", "Roboto SDF", null) };
        // Each category's word list is the name list of the Language nested type that has the
        // category's name.
        main.categories = Enum.GetNames(typeof(Language.Category))
            .Select(c => new LanguageMainData.Category { name = c, words = Enum.GetNames(LanguageIds(c)) }).ToArray();
        main.index = new Number.SaveNumber { defaultValue = 0 };
        languageController = Make<LanguageController>("LanguageController", systems);
        languageController.data = main;
    }

    /// <summary>
    /// If there is no nested type with that name, this returns null and Enum.GetNames throws
    /// ArgumentNullException.
    /// </summary>
    static Type LanguageIds(string category) => typeof(Language).GetNestedType(category);

    static LanguageData LanguagePack(string code, string font, Func<int, string> defaultWords)
    {
        var d = ScriptableObject.CreateInstance<LanguageData>();
        d.name = "Language_" + code;
        d.font = new TMP_FontAsset(font);
        d.materials = Enum.GetNames(typeof(MaterialLanguage))
            .Select(m => new LanguageData.Font { name = m, material = new Material { name = code + "_" + m } }).ToList();
        d.categories = Enum.GetNames(typeof(Language.Category)).Select(c => new LanguageData.Category
        {
            name = c,
            words = Enum.GetNames(LanguageIds(c)).Select((w, i) => new Data
            {
                name = w,
                value = c == nameof(Language.Category.Default) && defaultWords != null ? defaultWords(i) : w,
            }).ToList(),
        }).ToList();
        return d;
    }

    static LanguageShower Words(RTLTextMeshPro text, Language.Default id)
    {
        // The shower sits on the text's own object, shows the given Default id and uses the Normal
        // material.
        var s = Add<LanguageShower>(text.gameObject);
        s.type = id;
        s.material = MaterialLanguage.Normal;
        s.text = text;
        return s;
    }

    // ---- Tutorial: the manager keeps the step; each element shows its hint while the step is current.

    static void BuildTutorial()
    {
        tutorialManager = Make<TutorialManager>("TutorialManager", systems);
        // There is one tutorial item per Tutorial name, in the enum's order.
        tutorialManager.tutorials = Enum.GetNames(typeof(Tutorial)).Select(n => new TutorialManager.Item { name = n }).ToArray();
        tutorialManager.showEditor = true;

        var panel = Obj("Tutorial", Canvas);
        TutorialStep(panel, Tutorial.MouseDown, "روی یک خانه بزن تا انتخاب شود");
        TutorialStep(panel, Tutorial.MouseUp, "حالا خانه‌ی دیگری را بزن تا جابجا شوند");
        TutorialStep(panel, Tutorial.WaitFasle, "اگر هیچ‌کدام درست نشوند، هزینه‌ی جابجایی کم می‌شود");
        TutorialStep(panel, Tutorial.False, "حرف‌های درست سبز می‌شوند و دیگر جابجا نمی‌شوند");
        // The End element carries no hint. It shows the title while the tutorial is running and
        // hides it otherwise.
        var mode = TutorialElement(panel, Tutorial.End);
        var title = Txt("Tutorial_Title_txt", mode.gameObject, "آموزش");
        mode.tutorialState.AddPersistentListener(() => title.gameObject.SetActive(true));
        mode.normalState.AddPersistentListener(() => title.gameObject.SetActive(false));
    }

    static TutorialController TutorialElement(GameObject parent, Tutorial step)
    {
        var c = Make<TutorialController>("Tutorial_" + step, parent);
        c.state = step;
        // All four events are replaced with fresh instances, so the listeners added afterwards are
        // the only ones on them.
        c.tutorialState = new UnityEvent();
        c.normalState = new UnityEvent();
        c.inState = new UnityEvent();
        c.notState = new UnityEvent();
        return c;
    }

    static void TutorialStep(GameObject parent, Tutorial step, string hint)
    {
        var c = TutorialElement(parent, step);
        var t = Txt("Tutorial_" + step + "_txt", c.gameObject, hint).gameObject;
        // Each hint starts hidden; inState shows it and notState hides it.
        t.SetActive(false);
        c.inState.AddPersistentListener(() => t.SetActive(true));
        c.notState.AddPersistentListener(() => t.SetActive(false));
    }

    // ---- Ads: rewarded video and bottom banner (AdsController), native billboard, interstitial.

    static void BuildAds()
    {
        adsController = Make<AdsController>("AdsController", systems);
        adsController.bannerPlacement = "bottom_banner";
        // showTutorial is set to Tutorial.End, the tutorial's last step.
        adsController.showTutorial = Tutorial.End;
        // The loading overlay starts hidden, with its label as a child.
        adsController.loading = Obj("Ads_Loading", Canvas, false);
        Txt("Ads_Loading_txt", adsController.loading, "در حال بارگذاری تبلیغ…");

        var video = Video("VideoCoin", sideBar, "free_coins", Need(NameCurrency.Coin, 20));
        // The free-coins video pays 20 coins, with saveDay and autoInit both set.
        video.saveDay = true;
        video.autoInit = true;
        Words(Txt("VideoCoin_Label_txt", video.gameObject), Language.Default.Watch_Ads);

        interstitial = Make<AdsBannerInterstitial>("AdsBannerInterstitial", systems);
        interstitial.ZoneID = "win_interstitial";
        // delaycall is set to 1. GameManager takes this object as its banner.
        interstitial.delaycall = 1;

        var bilbord = Obj("NativeAd_Bilbord", Canvas);
        // The billboard under Canvas gets a RectTransform, which the native ad placed in World at
        // (0,-4,0) holds as its bilbord.
        var rect = Add<RectTransform>(bilbord);
        nativeAd = Make<AdsBanner>("NativeAd", World);
        nativeAd.transform.position = new Vector3(0, -4, 0);
        nativeAd.ZoneID = "native_bilbord";
        nativeAd.bilbord = rect;
        nativeAd.show = true;
        nativeAd.advertiser = Txt("Advertiser_Bilbord", bilbord, "تبلیغ‌دهنده").gameObject;
        // Img's third argument names a sprite. The banner's Image is switched off from the start.
        nativeAd.banner = Img("Banner_Bilbord", bilbord, "Native_Banner").gameObject;
        nativeAd.banner.GetComponent<Image>().enabled = false;
        nativeAd.description = Txt("Description_Bilbord", bilbord, "بازی تازه را امتحان کن").gameObject;
        nativeAd.icon = Img("Icon_Bilbord", bilbord, "Native_Icon").gameObject;
        nativeAd.title = Txt("Title_Bilbord", bilbord, "تبلیغ").gameObject;
        nativeAd.adChoices = Img("AdChoices_Bilbord", bilbord, "Native_AdChoices").gameObject;
        nativeAd.cta = Txt("CTA_Bilbord", bilbord, "نصب").gameObject;
    }

    // ---- Effects: one pool per Particle, in the enum's order.

    static void BuildEffects()
    {
        effectManager = Make<EffectManager>("EffectManager", World);
        // Items follow the Particle enum's name order, so an item's position matches its member's
        // position.
        effectManager.items = Enum.GetNames(typeof(Particle)).Select(n =>
        {
            // Each effect template is made with the false flag, lasts 1.5, and carries a particle
            // system, a 3D text and an animator. Each pool holds up to 5.
            var e = Make<EffectController>("Effect_" + n, effectManager.gameObject, false);
            e.time = 1.5f;
            e.particle = Add<ParticleSystem>(e.gameObject);
            e.isTxt3D = true;
            e.txt3D = Make<RTLTextMeshPro3D>("Effect_txt", e.gameObject);
            e.animator = Add<Animator>(e.gameObject);
            return new EffectManager.Item
            {
                name = n,
                pool = new ObjectPool<EffectController>(0) { prefab = e, parent = effectManager.transform, lengthItems = 5 },
            };
        }).ToArray();
    }

    // ---- Global mission: every win adds a point; a full bar pays the mission's reward.

    static void BuildGlobalMission()
    {
        var data = ScriptableObject.CreateInstance<GlobalMissionData>();
        data.name = "Global_Reward";
        // The special reward "First" has lvls {0} and pays 40 coins for 3 items. The pooled
        // missions each need 5 items.
        data.specailReward = new[]
        {
            new GlobalMissionData.DataGlobal { name = "First", lvls = new[] { 0 }, mission = Mission("Mission_First", 3, NameCurrency.Coin, 40) },
        };
        data.poolMission = new[]
        {
            Mission("Mission_Coin", 5, NameCurrency.Coin, 60),
            Mission("Mission_Place", 5, NameCurrency.P1_ShowPlace, 2),
            Mission("Mission_RandomPlace", 5, NameCurrency.P1_ShowRandomPlace, 2),
        };
        data.items = new[] { new GlobalMissionData.Item { icon = Spr("Icon_Star") } };

        globalMission = Make<GlobalMission>("GlobalMission", Canvas);
        globalMission.missionData = data;
        globalMission.icon = Spr("Icon_Star");
        // timeFillXp is set to 1.
        globalMission.timeFillXp = 1;
        var shower = globalMission.shower = Make<GlobalMissionShower>("GlobalMission_Bar", globalMission.gameObject);
        shower.icon_mg = Img("GlobalMission_Icon", shower.gameObject);
        shower.progessBar_img = Img("GlobalMission_Fill", shower.gameObject);
        shower.count_txt = Txt("GlobalMission_Count_txt", shower.gameObject);
        shower.rewardShower = Shower("GlobalMission_Reward", shower.gameObject);
    }

    /// <summary>
    /// The reward's countItem is always set equal to the mission's count.
    /// </summary>
    static GlobalMissionData.Mission Mission(string name, int count, NameCurrency type, double value) => new GlobalMissionData.Mission
    {
        name = name,
        countItem = count,
        reward = new GlobalMissionData.Reward { name = name + "_Reward", type = Name(type), value = value, countItem = count },
    };

    // ---- A row of currency amounts, and the converter (opened from the side bar).

    static void BuildCurrencyExtras()
    {
        // The converter panel starts hidden. The side-bar button opens it and the close button
        // inside it hides it, both through plain listeners.
        var panel = Obj("Convertor", Canvas, false);
        UiBtn("Convertor_btn", sideBar, () => panel.SetActive(true));
        UiBtn("Convertor_Close_btn", panel, () => panel.SetActive(false));
        Txt("Convertor_Title_txt", panel, "تبدیل سکه");

        currencyGroup = Make<CurrencyGroupShower>("Convertor_Group", panel);
        // The template and the three ready-made items all start inactive. The pool's lengthItems
        // is taken from the array, so it is 3.
        var item = Shower("Convertor_Group_Item", currencyGroup.gameObject);
        item.gameObject.SetActive(false);
        var items = Enumerable.Range(0, 3).Select(i =>
        {
            var s = Shower("Convertor_Group_Item" + i, currencyGroup.gameObject);
            s.gameObject.SetActive(false);
            return s;
        }).ToArray();
        currencyGroup.pool = new ObjectPool<CurrencyGroupShower_Item>(0) { prefab = item, parent = currencyGroup.transform, lengthItems = items.Length, Items = items };

        convertor = Make<CurrencyConvertorController>("Convertor_Controller", panel);
        // One conversion takes 20 coins and gives 1 P1_ShowRandomPlace.
        convertor.currencyNeeded = Need(NameCurrency.Coin, 20);
        convertor.currencyReward = Need(NameCurrency.P1_ShowRandomPlace, 1);
        convertor.neededItem = SubShower("Convertor_Needed", convertor.gameObject);
        convertor.rewardItem = SubShower("Convertor_Reward", convertor.gameObject);
        convertor.convert_Btn = UiBtn("Convert_btn", convertor.gameObject);
        Words(Txt("Convert_txt", convertor.convert_Btn.gameObject), Language.Default.Make);
        var click = Add<SoundEvent>(convertor.convert_Btn.gameObject);
        click.sfx = Sound.Sfx.Coin_Gain;
        // The coin-gain sound is wired as a second listener on the convert button.
        convertor.convert_Btn.onClick.AddPersistentListener(click.PlaySound);
    }

    static ItemSubShowerShop SubShower(string name, GameObject parent)
    {
        var s = Make<ItemSubShowerShop>(name, parent);
        s.icon_img = Img("Icon", s.gameObject);
        s.count_txt = Txt(name + "_txt", s.gameObject);
        // formatcash is set for both converter sub-showers.
        s.formatcash = true;
        return s;
    }

    // ---- The reward wheel: free spin each period, then by video until every slot is won.

    static void BuildWheel()
    {
        spiner = Make<Spiner>("Spiner", Canvas);
        var root = spiner.root = Obj("Spiner_Root", spiner.gameObject);
        // time for the wheel is set to 4.
        spiner.time = 4;
        Words(Txt("Spiner_Title_txt", root), Language.Default.Daily);
        spiner.roter = Obj("Spiner_Roter", root).transform;
        // The chance weights add up to 85. The Coin_20 slot carries 30 of them and Coin_100
        // carries 5.
        var slots = new[]
        {
            Slot("Coin_20", Need(NameCurrency.Coin, 20), 30),
            Slot("Place_1", Need(NameCurrency.P1_ShowPlace, 1), 15),
            Slot("Coin_40", Need(NameCurrency.Coin, 40), 10),
            Slot("RandomPlace_1", Need(NameCurrency.P1_ShowRandomPlace, 1), 15),
            Slot("Coin_100", Need(NameCurrency.Coin, 100), 5),
            Slot("RandomPlace_2", Need(NameCurrency.P1_ShowRandomPlace, 2), 10),
        };
        spiner.showers = slots.Select((p, i) =>
        {
            var s = Make<ItemSpiner>("Spiner_Slot_" + (i + 1), spiner.roter.gameObject);
            // Slots are spaced evenly around the wheel. With six slots, slot i is turned i × 60
            // degrees: 0, 60, … 300.
            s.transform.localEulerAngles = new Vector3(0, 0, i * 360f / slots.Length);
            s.package = p;
            s.compeleted_img = Img("Done", s.gameObject, "Spiner_Done");
            s.icon_img = Img("Icon", s.gameObject);
            s.txt_shower = Txt("Spiner_Slot_" + (i + 1) + "_txt", s.gameObject);
            return s;
        }).ToArray();
        // The speed curve starts with slope 2 and ends flat at slope 0, going from 0 to 1.
        spiner.curveSpeed = new AnimationCurve(new Keyframe(0, 0, 0, 2), new Keyframe(1, 1, 0, 0));
        spiner.aniArrow = Add<Animator>(Obj("Spiner_Arrow", root));
        spiner.aniLigth = Add<Animator>(Obj("Spiner_Light", root));
        spiner.spin_btn = Btn("Spin_btn", root);
        spiner.spinBtn_txt = Txt("Spin_txt", spiner.spin_btn.gameObject);
        spiner.freeObj = Obj("Spiner_Free", spiner.spin_btn.gameObject);
        // The wheel's video unit sits on the wheel object itself and may be shown 10 times. Its
        // button object doubles as videoObj.
        var video = spiner.video = Add<AdsUnit>(spiner.gameObject);
        video.tapsellUnitId = "wheel_spin";
        video.maxShow = 10;
        video.button = Btn("Spiner_Video_btn", root);
        video.Shower_txt = Txt("Spiner_Video_txt", video.button.gameObject);
        video.count_txt = Txt("Spiner_Video_Count_txt", video.button.gameObject);
        spiner.videoObj = video.button.gameObject;
        spiner.hide_btn = Btn("Spiner_Close_btn", root);
        spiner.timer_Reset_txt = Txt("Spiner_Reset_txt", root);
        spiner.timer = Make<WheelTimer>("Spiner_Timer", root);
        // period is set to 120, and ForceRtl is off for this timer.
        spiner.timer.period = 120;
        spiner.timer.ForceRtl = false;
        spiner.rolling_sfx = Sound.Sfx.Rolling;
        spiner.give_Reward = Sound.Sfx.GiveRewardRolling;

        // The side-bar opener keeps a reference to the wheel and has its own timer text.
        var open = Make<SpinerBtn>("Spiner_Open", sideBar);
        open.spiner = spiner;
        open.spiner_btn = UiBtn("Spiner_btn", open.gameObject);
        open.timer_txt = Txt("Spiner_Timer_txt", open.gameObject);
    }

    static Spiner.package Slot(string name, CurrencyManager.CurrencyNeeded reward, int chance) =>
        new Spiner.package { name = name, reward = reward, Chance = chance };

    // ---- Achievements: progress by use, a reward per level target, claimed from the list.

    static void BuildAchievements()
    {
        var data = ScriptableObject.CreateInstance<AchivmentData>();
        // The asset's name is built from the enum member, giving "Achivment_Test_01".
        data.name = "Achivment_" + Achivment.Test_01;
        data.title = "جدول‌باز";
        data.description = "از قابلیت‌ها استفاده کن";
        data.icon = Spr("Icon_Achivment");
        // Progress targets 3, 10 and 30 pay 10, 20 and 50 coins.
        data.levels = new[] { Target(3, 10), Target(10, 20), Target(30, 50) };
        achievement = Make<Achievement>("Achievement", systems);
        achievement.achivments = new[] { data };
        // AchivmentTest is bound to the same Test_01 member as the data.
        Make<AchivmentTest>("AchivmentTest", systems).type = Achivment.Test_01;

        var page = Obj("Achievements", Canvas, false);
        achievementUI = Add<AchievementUI>(page);
        achievementUI.achievement = achievement;
        // The side-bar button activates the page; the panel inside it is still made inactive.
        UiBtn("Achievement_btn", sideBar, () => page.SetActive(true));
        var panel = achievementUI.panel = Obj("Achievement_Panel", page, false);
        Txt("Achievement_Title_txt", panel, "دستاوردها");
        UiBtn("Achievement_Close_btn", panel, () => page.SetActive(false));
        var list = Obj("Achievement_List", panel);
        // The row template is made with the false flag, and the pool holds up to 1 row.
        var row = Make<AchievementItemUi>("Achievement_Row", list, false);
        var r = row.gameObject;
        row.icon_img = Img("Icon", r);
        row.title_txt = Txt("Title_txt", r);
        row.description_txt = Txt("Description_txt", r);
        row.value_txt = Txt("Value_txt", r);
        row.reward_txt = Txt("Reward_txt", r);
        row.progesBar_img = Img("Progress", r);
        row.rewardType_img = Img("RewardType", r);
        row.completed = Obj("Completed", r, false);
        Txt("Completed_txt", row.completed, "تکمیل شد");
        row.giveReward_btn = UiBtn("Achievement_Claim_btn", r);
        Words(Txt("Claim_txt", row.giveReward_btn.gameObject), Language.Default.Collect);
        achievementUI.poolUi = new ObjectPool<AchievementItemUi>(0) { prefab = row, parent = list.transform, lengthItems = 1 };
    }

    static AchivmentData.Level Target(int value, double coins) => new AchivmentData.Level { value = value, reward = Need(NameCurrency.Coin, coins) };

    // ---- Game server: guest sign-in, scores and the leaderboard by league.

    static void BuildGameCenter()
    {
        leaderBord = Make<LeaderBord>("LeaderBord", Canvas);
        leaderBord.countplayer = 10;
        // Each league's score range is stored as a Vector2Int (min, max), with a multiplier from 1
        // to 4. Each max equals the next league's min, and Diamond runs up to int.MaxValue.
        leaderBord.leages = new[]
        {
            League("Bronze", 0, 100, 1), League("Silver", 100, 300, 2), League("Gold", 300, 1000, 3), League("Diamond", 1000, int.MaxValue, 4),
        };
        var panel = leaderBord.leaderBord_Panel = Obj("LeaderBord_Panel", leaderBord.gameObject, false);
        // The side-bar button calls ShowLeaderBordTest, and the close button only hides the panel.
        UiBtn("LeaderBord_btn", sideBar, leaderBord.ShowLeaderBordTest);
        UiBtn("LeaderBord_Close_btn", panel, () => panel.SetActive(false));
        Txt("LeaderBord_Title_txt", panel, "جدول رده‌بندی");
        leaderBord.leageIcon_img = Img("LeaderBord_League", panel);
        leaderBord.loading_Panel = Obj("LeaderBord_Loading", panel, false);
        Txt("LeaderBord_Loading_txt", leaderBord.loading_Panel, "در حال دریافت…");
        var list = Obj("LeaderBord_List", panel);
        var row = LeaderRow("LeaderBord_Row", list);
        row.gameObject.SetActive(false);
        // The pool of up to 10 rows matches countplayer. The player's own row is a separate,
        // always-built row on the panel.
        leaderBord.poolShower = new ObjectPool<LeaderBordShower>(0) { prefab = row, parent = list.transform, lengthItems = 10 };
        leaderBord.userShower = LeaderRow("LeaderBord_Me", panel);

        gameCenter = Make<GameCenter>("GameCenter", systems);
        // dontDestory is set, and the user controller sits on the GameCenter object itself.
        gameCenter.dontDestory = true;
        gameCenter.leaderBord = leaderBord;
        gameCenter.user = Add<UserController>(gameCenter.gameObject);
    }

    static LeaderBord.Leage League(string name, int min, int max, int multiply) =>
        new LeaderBord.Leage { name = name, icon = Spr("League_" + name), score = new Vector2Int(min, max), multyplie = multiply };

    static LeaderBordShower LeaderRow(string name, GameObject parent)
    {
        var s = Make<LeaderBordShower>(name, parent);
        s.rank_txt = Txt("Rank_txt", s.gameObject);
        s.name_txt = Txt("Name_txt", s.gameObject);
        s.score_txt = Txt("Score_txt", s.gameObject);
        return s;
    }

    // ---- Cross-promotion panel: the games from the server, install, claim or play each.

    static void BuildGiftApp()
    {
        giftApp = Make<GiftDalsazaInstallApp>("Gift", Canvas);
        // The gift reward is 40 coins.
        giftApp.reward = Need(NameCurrency.Coin, 40);
        giftApp.uiBtn = UiBtn("Gift_btn", sideBar);
        var root = giftApp.root = Obj("Gift_Root", giftApp.gameObject);
        Txt("Gift_Title_txt", root, "بازی‌های دیگر ما را نصب کن و جایزه بگیر");
        giftApp.close_btn = UiBtn("Gift_Close_btn", root);
        var list = Obj("Gift_List", root);

        // Each row template has three state groups. Install starts shown, while Claim and Play
        // start hidden. The pool holds up to 4 rows.
        var row = Make<ItemInstallDalsaza>("Gift_Row", list, false);
        var r = row.gameObject;
        row.icon_img = Make<RawImage>("Icon", r);
        row.name_txt = Txt("Gift_Name_txt", r);
        row.instal_Obj = Obj("Install", r);
        row.download_btn = UiBtn("Gift_Install_btn", row.instal_Obj);
        row.rewardInstall = Shower("Gift_Install_Reward", row.instal_Obj);
        row.claim_Obj = Obj("Claim", r, false);
        row.claim_btn = UiBtn("Gift_Claim_btn", row.claim_Obj);
        row.rewardClaim = Shower("Gift_Claim_Reward", row.claim_Obj);
        row.play_Obj = Obj("Play", r, false);
        row.play_btn = UiBtn("Gift_Play_btn", row.play_Obj);
        giftApp.poolItem = new ObjectPool<ItemInstallDalsaza>(0) { prefab = row, parent = list.transform, lengthItems = 4 };
    }

    // ---- Cross-promotion banner: every countShow-th show, a game not installed.

    static void BuildCrossBanner()
    {
        crossBanner = Make<BannerAdsDalsaza>("CrossBanner", Canvas);
        crossBanner.category = BannerAdsDalsaza.Category.Casual;
        crossBanner.type = BannerAdsDalsaza.TypeDevice.Portrait;
        // countShow is 2 and delayClose is 3. BuildGameManager passes this object to the manager's
        // bravomexAds.
        crossBanner.countShow = 2;
        crossBanner.delayClose = 3;
        var panel = crossBanner.panel_pnl = Obj("CrossBanner_Panel", crossBanner.gameObject);
        crossBanner.banner_img = Make<RawImage>("CrossBanner_Banner", panel);
        crossBanner.icon_img = Make<RawImage>("CrossBanner_Icon", panel);
        crossBanner.name_txt = Txt("CrossBanner_Name_txt", panel);
        crossBanner.click_btn = UiBtn("CrossBanner_Click_btn", panel);
        Txt("CrossBanner_Click_txt", crossBanner.click_btn.gameObject, "دانلود");
        crossBanner.quit_btn = UiBtn("CrossBanner_Close_btn", panel);
        // The fill image is a child of the close button.
        crossBanner.loading_img = Img("CrossBanner_Close_Fill", crossBanner.quit_btn.gameObject);
    }
}
