/*
 * Holds the game's current state and broadcasts each change to every listener added with
 * AddAction, which is how StateBase pages react. Awake broadcasts Init, and Start switches to
 * GamePlay and shows the banner. The static flow methods pass through extra-chance offers, game
 * over and win. The static reward field is shared between the page that offers a reward and
 * AddReward, which grants it. Save fans out to every saveAction subscriber when the application
 * quits, pauses or loses focus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dalsaza.Client.Sound;
using Dalsaza.Controller.Rate;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;
using Dalsaza.system.Shop;
using Dalsaza.Tool.Event;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Events;

public class GameManager : StateBase
{
    /// <summary>
    /// Values 0 and 2 are fixed and the rest follow from 2, so Setting is 3 and ExtraChanceBomb is
    /// 9; SetState(int) maps numbers by these values.
    /// </summary>
    public enum State
    {
        Init = 0,
        GamePlay = 2,
        Setting,
        Pause,
        GameOver,
        Win,
        ExtraChanceTime,
        PreLevel,
        ExtraChanceBomb
    }

    public static string[] format = { "", "K", "M", "B", "T", "A", "B", "C", "D", "E", "F", "G" };

    public static GameManager Instance;

    public static LevelManager level;
    public static EffectManager effect;
    public static Win win;
    public static GamePlay gamePlay;
    public static GameOver gameOver;

    public static ExtraChance extraChanceTime;
    public static ExtraChance extraChanceBomb;
    public static PreLevel preLevel;
    public static ShopManager shop;
    public static EnergySystem energySystem;
    public static SettingPage setting;
    public static RewardShower rewardShower;
    public static Rate rate;
    public static BuyPowerUpPage buyPowerUpPage;
    public static AdsController ads;
    public static System.Action<State> action;
    public static State state;
    public static UnityAction saveAction;
    public static GlobalMission globalMission;
    [Header("-> Ads ")]

    public int countShowAds = 2;
    int counterAds;
    public AdsBannerInterstitial banner;
    public Dalsaza.Server.BannerAdsDalsaza bravomexAds;

    public override void OnEnable()
    {
        base.OnEnable();

        // base.OnEnable subscribes this object's own UpdateAction to the state broadcast.
        Instance = this;
    }
    public void Awake()
    {
        // The true argument also finds a LevelManager on an inactive object.
        level = FindObjectOfType<LevelManager>(true);
        // Only StateBase objects already enabled, and so subscribed, receive this Init broadcast.
        SetState(State.Init);
        Application.targetFrameRate = 60;
        GameAnalytics.Initialize();

        // Keeps the screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void Start()
    {
        SetState(State.GamePlay);
        ads.ShowBanner();
        Singleton<SoundController>.Instance.Play(Dalsaza.SpecialData.Sound.Music.Matn);
    }
    public static void SetState(State _state)
    {
        state = _state;
        print("state _ " + _state.ToString());
        if (action != null)
        {
            action(state);
        }
    }
    public static void SetState(int _state)
    {
        // The number is cast directly, so 3 gives Setting; unlike the enum form, this one prints
        // nothing.
        state = (State)_state;
        if (action != null)
        {
            action(state);

        }
    }

    public static void AddAction(Action<State> _action)
    {
        action += _action;
    }

    public static void RemoveAction(Action<State> _action)
    {
        action -= _action;
    }

    public override void UpdateAction(State _state)
    {
        base.UpdateAction(_state);
    }

    public static void RESETGame()
    {
        Instance.ResetGame();
    }

    public void ResetGame()
    {
        StartCoroutine(resetGame());
    }

    public static IEnumerator resetGame()
    {
        // Stops play first, then reloads scene zero after two real seconds, which also elapse
        // while timeScale is 0.
        GamePlay.isplaying = false;
        yield return new WaitForSecondsRealtime(2);
        Application.LoadLevel(0);
    }

    public static void MainMenu()
    {
        SetState(State.GamePlay);

        rate.Show();
    }



    public static void Resume()
    {
        SetState(State.GamePlay);

    }
    public static void Continue()
    {
        level.gamePlay.pause = true;
        SetState(State.GamePlay);
    }

    public static void ExtraChanceTime(CurrencyManager.CurrencyNeeded _reward)
    {
        SetState(State.ExtraChanceTime);
        // Accepting tries to pay priceExtraChance and resumes both the manager and the level; if
        // payment fails, the shop opens. Declining goes to GameOver with the reward.
        extraChanceTime.Show(level.config.priceExtraChance, () =>
        {
            if (level.config.priceExtraChance.Use())
            {
                Continue();
                level.Continue();
            }
            else
            {
                shop.Show();
            }
        }, () =>
        {
            GameOver(_reward);
        });
    }
    static CurrencyManager.CurrencyNeeded reward = new CurrencyManager.CurrencyNeeded();

    public static void ExtraChanceBomb(CurrencyManager.CurrencyNeeded _reward)
    {
        // Copies the reward into the shared field before the page opens, so the decline callback
        // passes that stored value to GameOver.
        reward.type = _reward.type;
        reward.count = _reward.count;
        SetState(State.ExtraChanceBomb);
        extraChanceBomb.Show(level.config.priceExtraChance, () =>
        {
            if (level.config.priceExtraChance.Use())
            {
                Continue();
                level.Continue();
            }
            else
            {
                shop.Show();
            }
        }, () =>
        {
            GameOver(reward);
        });
    }

    public static void GameOver(CurrencyManager.CurrencyNeeded _reward)
    {
        // Stops scaled time, so only real-time waits, such as the click delay in ButtonController,
        // keep running.
        Time.timeScale = 0;
        // Stored so that AddReward, passed to the page, grants this reward.
        reward = _reward;

        gameOver.Show(_reward, AddReward);
        SetState(State.GameOver);
        Singleton<SoundController>.Instance.Play(Dalsaza.SpecialData.Sound.Sfx.Lose);
        // Level numbers in the event start at 1: index 0 reports Level:GameOver:1.
        GameAnalytics.NewDesignEvent("Level:GameOver:" + (level.indexLevel + 1));
    }

    public static void Win(CurrencyManager.CurrencyNeeded _reward)
    {
        // Rebuilt from the given type and count, so the extra amount added later changes the
        // shared field and not the caller's value.
        reward = new CurrencyManager.CurrencyNeeded();
        reward.type = _reward.type;
        reward.count = _reward.count;

        win.Show(reward, AddReward);
        SetState(State.Win);
    }

    public static void AddReward(bool _extraReward)
    {
        SetState(State.GamePlay);

        if (win.x2Reward)
        {
            // The page has already doubled the reward it shows; in this branch no interstitial
            // is shown.
        }
        else
        {

            if (_extraReward)
            {
                // The extra amount comes from the reward of the win page's ad unit.
                reward.count += win.ad.reward.count;
            }

            // From the fifth level on, every countShowAds-th reward goes to the interstitial and
            // the rest go to bravomexAds. With 2, rewards 1 and 3 use bravomexAds and rewards 2
            // and 4 use the interstitial, which itself requests an ad only on every delaycall-th
            // call.
            if (level.indexLevel >= 4)
            {
                Instance.counterAds++;
                if (Instance.counterAds % Instance.countShowAds == 0)
                {
                    Instance.banner.Show();
                }
                else
                {
                    Instance.bravomexAds.Show();
                }
            }
        }

        // The currency is added at the screen point at horizontal centre, a fifth of the way up.
        CurrencyManager.Instance.AddCurrency(reward, Camera.main.ViewportToScreenPoint(new Vector3() { x = 0.5f, y = 0.2f, z = 0 }), "", "");

    }

    public static void ShowPreLevel()
    {
        // Play receives the two booster choices from the pre-level page.
        preLevel.Show(Play);
        SetState(State.PreLevel);
    }

    public static void Play(bool _booster_01, bool _booster_02)
    {
        level.SetBooster(_booster_01, _booster_02);

        SetState(State.GamePlay);
    }

    internal static void OpenShop()
    {
        shop.Show();
    }

    void OnApplicationQuit()
    {
        Save();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Save();
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            Save();
        }
    }

    public void Save()
    {
        // Subscribers include the Save of EnergySystem, which stores its refill time and
        // countdown.
        if (saveAction != null)
        {
            saveAction();

        }
        print("Save");
    }

    public static void DelayCall(float _time, System.Action _action)
    {
        EventManager.instance.AddDelayEvent(_time, _action);
    }

}
