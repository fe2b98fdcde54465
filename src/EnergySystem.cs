/*
 * Keeps a capped, time-refilling energy stock stored as a currency in CurrencyManager, with nowHp
 * reading and adding to that currency. A currency event keeps the full flag current. While not
 * full, LateUpdate counts timeCash down in real time and adds one point per timeFillHeart seconds.
 * Save stores the current time and countdown; Init, run at Awake and on regaining focus, credits
 * the points earned while away and saves again.
 */
using System;
using BreakInfinity;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using Dalsaza.system.Currency;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

public class EnergySystem : MonoBehaviour
{
    [Header("-> HP")]
    public CurrencyManager.CurrencyName type;
    public ObscuredInt capecity = 5;
    public ObscuredInt nowHp
    {
        get
        {
            return CurrencyManager.Instance.GetCurrency(type).GetValueInt();
        }
        set
        {
            // The setter adds value to the currency rather than replacing it, and zero is skipped.
            if (value == 0)
                return;

            CurrencyManager.CurrencyNeeded rw = new CurrencyManager.CurrencyNeeded();
            rw.type = type.type;
            rw.count = (int)value;
            CurrencyManager.Instance.AddCurrency(rw, new Vector3(Screen.width / 2, Screen.height / 2, 0), "", "");
        }
    }
    public float timeFillHeart = 20;
    public bool full;

    public UnityAction endAction;
    public float timeCash;

    public bool allow
    {
        get
        {
            if (nowHp > 0)
                return true;
            else
                return false;
        }
    }

    public static UnityAction UpdateShowerAction;

    public EnergyPage panel;
    public ButtonController openPanel;

    private void Awake()
    {
        GameManager.energySystem = this;
        Init();

        if (openPanel != null)
        {
            openPanel.onClick = () =>
           {
               panel.Show();
           };
        }
    }

    private void Start()
    {
        CurrencyManager.Instance.AddEvent(type.type, (number) =>
         {
             full = nowHp >= capecity;

         }, transform);

    }

    private void LateUpdate()
    {
        if (!full)
            ChekFill();
    }

    public void Init()
    {
        full = nowHp >= capecity;
        if (!full)
        {
            // A missing stored time defaults to now, so a first run credits nothing.
            DateTime time = JsonConvert.DeserializeObject<DateTime>(ObscuredPrefs.GetString("Time", JsonConvert.SerializeObject(DateTime.Now)));
            print(time);
            TimeSpan span = DateTime.Now - time;
            // Counts whole intervals away, capped at capacity: with timeFillHeart 20 and 65
            // seconds away this is 3, and AddHp clamps it again to the room left.
            ObscuredInt StepTime = Mathf.Clamp((int)((float)span.TotalSeconds / timeFillHeart), 0, capecity);
            AddHp(StepTime, false);
            print(span.TotalSeconds + "s _ " + StepTime);

            // The leftover 5 seconds come off the saved countdown: a saved 12 becomes 7, while a
            // saved 3 gives -2, which adds one more point and restarts at 20.
            timeCash = ObscuredPrefs.GetFloat("TimeCash", timeFillHeart) - ((float)span.TotalSeconds % timeFillHeart);
            if (timeCash < 0)
            {
                if (nowHp < capecity)
                {
                    AddHp(1, false);
                }
                timeCash = timeFillHeart;
            }
            // The time away is credited once: a later Init counts only from here.
            Save();
        }

        UpdateShower();
        GameManager.saveAction += Save;
    }

    internal void Full()
    {
        // Because the setter adds, this tops up to capacity: with capacity 5 and 2 held it adds 3,
        // and when already full it adds 0, which the setter skips.
        nowHp = capecity - nowHp;
        UpdateShower();
    }

    void UpdateValue(uint _value)
    {
        UpdateShower();
    }

    private void ChekFill()
    {
        if (full)
            return;

        // Runs every frame, so it takes this frame's unscaled delta: the countdown follows real
        // time, also while a page has stopped the game's time.
        timeCash -= Time.unscaledDeltaTime;
        if (UpdateShowerAction != null)
        {
            UpdateShowerAction();
        }
        if (timeCash <= 0)
        {
            AddHp(1, false);
            timeCash = timeFillHeart;
            full = nowHp >= capecity;
            UpdateShower();
        }
    }

    [ContextMenu("Use")]
    public bool Use()
    {
        if (nowHp <= 0)
        {
            if (endAction != null)
            {
                endAction();
            }
            return false;
        }

        UseHp(1);
        // True when the use left energy one below capacity, as when spending from full, so the
        // refill countdown starts a whole interval then.
        if (nowHp == capecity - 1)
        {
            timeCash = timeFillHeart;
        }

        UpdateShower();

        // endAction runs both when the last point is spent and when Use is called with none left,
        // which also returns false.
        if (nowHp == 0 && endAction != null)
        {
            endAction();
        }
        return true;
    }

    public void AddHp(int _value, bool _addOutOffCapecity)
    {
        print(_value);
        // The first form may exceed capacity; the second clamps to the room left, so with capacity
        // 5 and 4 held at most 1 is added.
        if (_addOutOffCapecity)
        {
            CurrencyManager.Instance.AddCurrency(type, _value, "Level", "");
        }
        else
        {
            CurrencyManager.Instance.AddCurrency(type, Mathf.Clamp(_value, 0, capecity - nowHp), "Level", "");

        }
    }

    public void UseHp(BigDouble _value)
    {

        CurrencyManager.Instance.UseCurrency(new CurrencyManager.CurrencyNeeded() { type = type.type, count = _value }, "Level", "");
    }

    public void UpdateShower()
    {
        full = nowHp >= capecity;
        if (UpdateShowerAction != null)
        {
            UpdateShowerAction();
        }
    }

    void Save()
    {
        ObscuredPrefs.SetString("Time", JsonConvert.SerializeObject(DateTime.Now));
        ObscuredPrefs.SetFloat("TimeCash", timeCash);
    }

    public void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {

            Save();
        }
        else
        {
            Init();
        }
    }

    internal void ShowPanel()
    {
        panel.Show();
    }
}
