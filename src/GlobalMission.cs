/*
 * Runs a level-based mission progress bar. Sprites queued by AddItem during play are flown to the
 * mission panel by the reward shower when the Win state arrives. Each arrival adds one XP to the
 * target that LateUpdate animates toward. Reaching the mission's countItem carries the overflow
 * over, shows the mission reward, raises the level and takes the next mission from
 * GlobalMissionData. XP and level are read from PlayerPrefs by Init and written by Save through
 * GameManager.saveAction.
 */
using System.Collections.Generic;
using Dalsaza;
using Dalsaza.Helper.Singleton;
using static Dalsaza.SpecialData;
using Dalsaza.system.Currency;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static GlobalMissionData;

public class GlobalMission : StateBase
{
    public static GlobalMission Instance;

    public GlobalMissionData missionData;
    public List<Sprite> items = new List<Sprite>();
    public GlobalMissionShower shower;

    public Mission nowMission;
    public Sprite icon;

    [Header("-> XP")]
    public float nowXp;
    public int level;
    private float targetXp;
    private float cashXp;

    public float timeFillXp = 1f;
    private float timerXp = 0f;

    public override void OnEnable()
    {
        base.OnEnable();
        Init();
        // Items queued earlier are dropped on each enable. Save is added to saveAction once.
        items = new List<Sprite>();
        FindMission();

        GameManager.globalMission = this;
        GameManager.saveAction -= Save;
        GameManager.saveAction += Save;
    }

    private void LateUpdate()
    {
        // The bar animates from cashXp to targetXp over timeFillXp. The 1.1 bound lets the fill
        // reach its end, since Lerp clamps t to 1. The timer advances by the unscaled frame delta.
        if (timerXp / timeFillXp <= 1.1f)
        {
            nowXp = Mathf.Lerp(cashXp, targetXp, timerXp / timeFillXp);
            // Example with countItem 10: cashXp 9 and targetXp 10 give nowXp 10 at the end of the
            // fill, and subtracting 10 leaves nowXp 0, cashXp -1 and targetXp 0 before LevelUp.
            // The old mission's countItem is used, because LevelUp replaces nowMission afterwards.
            if (nowXp >= nowMission.countItem)
            {
                nowXp -= nowMission.countItem;
                cashXp -= nowMission.countItem;
                targetXp -= nowMission.countItem;
                LevelUp();
            }
            shower.SetProgessBar(nowXp, nowMission.countItem);
            timerXp += Time.unscaledDeltaTime;
        }
    }

    public void Init()
    {
        Instance = this;
        // cashXp is not loaded here. While it is still 0 and the fill timer has not passed its
        // bound, the bar is drawn rising from 0 to the loaded value.
        nowXp = targetXp = PlayerPrefs.GetInt("GlobalMissionValue", 0);
        level = PlayerPrefs.GetInt("GlobalMissionLevel", 0);
    }

    public void AddItem(Sprite _icon)
    {
        items.Add(_icon);
    }

    public void Save()
    {
        // targetXp is stored rather than nowXp, so a fill still running is saved at its end value.
        PlayerPrefs.SetInt("GlobalMissionValue", (int)targetXp);
        PlayerPrefs.SetInt("GlobalMissionLevel", level);
    }

    public void CalculateItem()
    {
        // The count is read once before the loop, so each pass shows the head item and removes it,
        // draining the list in order.
        for (int i = 0, _lenght = items.Count; i < _lenght; i++)
        {
            ShowItem(items[0]);
            items.RemoveAt(0);
        }
    }

    public void ShowItem(Sprite _icon)
    {
        GameManager.rewardShower.Show(_icon, "", "", (Camera.main).ViewportToScreenPoint(new Vector3()
        {
            x = .5f,
            y = .2f,
            z = 0
        }), shower.transform.position, 1, () =>
        {
            AddedItem(_icon);
        });
    }

    public void AddedItem()
    {
        Singleton<Dalsaza.Client.Sound.SoundController>.Instance.Play(Dalsaza.SpecialData.Sound.Sfx.Star);
        GameManager.rewardShower.Show(icon, "", "", (Camera.main).ViewportToScreenPoint(new Vector3()
        {
            x = .5f,
            y = .2f,
            z = 0
        }), shower.transform.position, 1, () =>
        {
            AddedItem(icon);
        });
    }

    public void AddedItem(Sprite _icon)
    {
        cashXp = targetXp;
        targetXp++;
        // Restarting the timer makes LateUpdate animate from the old target to the new one, one XP
        // per arrival.
        timerXp = 0;
    }

    public void AddReward(Reward _reward)
    {
        print("add rewrd");
    }

    public void FindMission()
    {
        // missionData may return a random mission, so the same level can get a different mission
        // after each enable.
        nowMission = missionData.FindMisiion(level);
        shower.ShowItem(icon, nowMission.reward);
    }

    public void LevelUp()
    {
        // The reward shown belongs to the mission just completed, so this must run before level++
        // and FindMission replace nowMission.
        GameManager.rewardShower.Show(new CurrencyManager.CurrencyNeeded()
        {
            type = nowMission.reward.type.type,
            count = nowMission.reward.value
        }, "MisionReward", "", shower.rewardShower.icon_img.transform.position, nowMission.reward.type.GetLastShower.position, 4);
        level++;
        FindMission();
    }

    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);

        switch (_state)
        {
            case GameManager.State.Init:
                Init();
                break;
            case GameManager.State.Win:
                CalculateItem();
                break;
        }
    }
}
