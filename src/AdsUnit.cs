/*
 * Limits how many rewarded videos one button may grant, counted per Awake or per calendar day.
 * Init shows the button while the count is under maxShow and wires it to ShowVideo. AdsController
 * later calls Success, which hides the button, raises the count and runs the stored action. With
 * autoInit that action grants the configured currency and calls Init again, so the button returns
 * until the limit is reached.
 */
using Dalsaza.system.Currency;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class AdsUnit : MonoBehaviour
{
    public bool saveDay;

    public int _countShow;

    public int CountShow
    {
        get
        {
            // With saveDay the count lives in PlayerPrefs under a key built from the object's
            // name, so units need distinct names to keep separate counts.
            if (saveDay)
            {
                return (PlayerPrefs.GetInt("CountAd" + name, 0));
            }
            else
            {
                return (_countShow);
            }
        }
        set
        {
            if (saveDay)
            {
                PlayerPrefs.SetInt("CountAd" + name, value);
            }
            else
            {
                _countShow = value;
            }

        }
    }

    private UnityAction succesAction;
    public string tapsellUnitId = "YOUR_TAPSELL_ZONE_ID";
    public int maxShow = 2;
    public string key = "123";
    public RTLTextMeshPro Shower_txt;
    public RTLTextMeshPro count_txt;

    public ButtonController button;

    [Header("-> Auto")]
    public bool autoInit;
    public CurrencyManager.CurrencyNeeded reward;

    private void Awake()
    {
        if (Shower_txt != null)
            Shower_txt.text = "???";
        if (saveDay)
        {
            // The day is stored as a day count, so any later day resets the count.
            if (PlayerPrefs.GetInt("Day"+ name,-1) != (System.DateTime.Today - System.DateTime.MinValue).Days)
            {
                CountShow = 0;
            }
        }
        else
        {
            // Without saveDay the count restarts at zero on every Awake.
            CountShow = 0;
        }

        if (autoInit)
        {
            Init("",AddRewardAuto);
        }
    }

    public void Init(string _value, UnityAction _succesAction)
    {
        if (CountShow < maxShow)
        {
            button.gameObject.SetActive(true);
            button.btn.interactable = true;
            if(Shower_txt != null)
            {
                Shower_txt.text = _value;

            }

            succesAction = _succesAction;

            button.onClick = ShowVideo;
        }
        else
        {
            button.gameObject.SetActive(false);
        }

        if (count_txt != null)
        {
            // Shows remaining over maximum: with maxShow 2 and one view used, the text reads 1/2.
            count_txt.text = (maxShow - CountShow).ToString() +"/"+  maxShow.ToString();
        } 
    }

    public void ShowVideo()
    {
        // With no AdsController present, the reward is granted without a video.
        if (Dalsaza.Helper.Singleton.Singleton<AdsController>.Instance == null)
        {
            Success();
            return;
        }

        Dalsaza.Helper.Singleton.Singleton<AdsController>.Instance.ShowVideo(this);
    }

    public void Success()
    {
        // The button is hidden before the action runs, so an action that calls Init can show it
        // again if views remain.
        button.gameObject.SetActive(false);
        CountShow++;
        succesAction.Invoke();
        if (saveDay)
        {
            PlayerPrefs.SetInt("Day" + name, (System.DateTime.Today - System.DateTime.MinValue).Days);
        }
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Video:" + name);
    }

    public void AddRewardAuto()
    {
        CurrencyManager.Instance.AddCurrency(reward, transform.position, "", "");
        Init("", AddRewardAuto);
    }
}
