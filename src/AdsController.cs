/*
 * Routes rewarded video, banner and result callbacks to the ad unit that asked for them. ShowVideo
 * remembers the requesting AdsUnit. In the editor it credits that unit at once; otherwise it
 * requests a rewarded ad, shows it on load and credits the unit from the reward callback.
 * ShowBanner and HideBanner pair up through the stored banner id and the showingBanner flag.
 * Result and the Adivery handlers credit whichever unit ShowVideo stored last, and the Adivery
 * handlers hide the loading object when a video closes or fails.
 */
using System;
using AdiveryUnity;
using Dalsaza.Helper.Singleton;
using GameAnalyticsSDK;
using Newtonsoft.Json;
using Tapsell.Mediation;
using UnityEngine;

public class AdsController : Singleton<AdsController>
{
    public Dalsaza.SpecialData.Tutorial showTutorial;
    public GameObject loading;

    private float scalTimeCash;

    public string bannerPlacement = "sss";
    public string adsBanner;
    AdiveryListener listener;
    public AdsUnit adsUnit;
    private bool bannerReady;
    private bool showingBanner;

    [System.Runtime.InteropServices.DllImport("__Internal")]
    private static extern void ShowAd(string str);

    protected override void Awake()
    {
        base.Awake();

        // Registers itself as GameManager.ads, the reference GameManager.Start uses to show the
        // banner.
        GameManager.ads = this;
    }

    public void Start()
    {
        // Survives scene loads, so the reset that reloads scene zero keeps this object and its
        // banner state.
        DontDestroyOnLoad(gameObject);
    }

    internal void ShowVideo(AdsUnit _adsUnit)
    {
        adsUnit = _adsUnit;
        // No ad runs in the editor; Result with an empty string does nothing, so only the direct
        // Success call credits the unit.
        if (Application.isEditor)
        {
            Result(string.Empty);
            adsUnit.Success();
        }
        else
        {
            // The reward callback credits the unit of this request, even if another unit has asked
            // since.
            Tapsell.Mediation.Tapsell.RequestRewardedAd(_adsUnit.tapsellUnitId, (adId) =>
            {
                // show rewarded ad here(ad has been loaded successfully)
                Debug.Log("onRewardedAd requestSuccess");
                Tapsell.Mediation.Tapsell.ShowRewardedAd(adId,
                () => Debug.Log("onRewardedAd impression"),
                () => Debug.Log("onRewardedAd click"),
                (completionState) => Debug.Log("onRewardedAd close: " + completionState.ToString()),
                (message) => Debug.Log("onRewardedAd showFailed: " + message),
                () =>
                {
                    Debug.Log("onRewardedAd rewarded");
                    _adsUnit.Success();
                    GameAnalytics.NewAdEvent(GAAdAction.RewardReceived, GAAdType.RewardedVideo, "Adivery", _adsUnit.tapsellUnitId);
                });
                GameAnalytics.NewAdEvent(GAAdAction.Show, GAAdType.RewardedVideo, "Tapsell", _adsUnit.tapsellUnitId);
            },
            () =>
            {
                Debug.Log("onRewardedAd requestFailed");
            });
        }

    }

    public void OnBannerAdLoaded(object caller, EventArgs args)
    {
        print("Banner Loaded");
        bannerReady = true;
    }

    void ErrorBanner(object sender, string e)
    {
        print("Error Ads : " + sender + "_" + e);
    }

    public void ShowBanner()
    {
        if (showingBanner)
            return;

        // Skipped once a banner has loaded and not been hidden; the id kept in the success
        // callback is what HideBanner later destroys.
        Tapsell.Mediation.Tapsell.RequestBannerAd(bannerPlacement, Tapsell.Mediation.Request.BannerSize.Banner32050, (adId) =>
        {
            adsBanner = adId;
            Debug.Log("onBannerAd requestSuccess");
            showingBanner = true;
            print(adsBanner);
            Tapsell.Mediation.Tapsell.ShowBannerAd(adId, Tapsell.Mediation.Show.Banner.BannerPosition.Bottom,
                () => Debug.Log("onBannerAd impression"),
                () => Debug.Log("onBannerAd click"),
                (message) => Debug.Log("onBannerAd showFailed: " + message));
            GameAnalytics.NewAdEvent(GAAdAction.Show, GAAdType.Banner, "Tapsell", bannerPlacement);
        },
        () =>
        {
            Debug.Log("onBannerAd requestFailed");
        });
    }

    public void HideBanner()
    {
        print("Hide Banner");
        print(adsBanner);
        Tapsell.Mediation.Tapsell.DestroyBannerAd(adsBanner);
        // Clearing the flag lets the next ShowBanner request a fresh banner.
        showingBanner = false;
    }

    public void Result(string _result)
    {
        // An empty result is ignored; otherwise the JSON is read for a done field, and only true
        // credits the unit stored by ShowVideo.
        if (_result != string.Empty)
        {
            ResultClass _resultClass = JsonConvert.DeserializeObject<ResultClass>(_result);
            if (_resultClass.done)
            {
                adsUnit.Success();
            }
        }
    }

    public void OnRewardedLoaded(object caller, string placementId)
    {
        print("Looaded Video");
    }

    public void OnRewardedClosed(object caller, AdiveryUnity.AdiveryReward reward)
    {
        loading.SetActive(false);
        // Closing without a reward only hides the loading object.
        if (reward.IsRewarded)
            adsUnit.Success();
    }

    public void OnError(object caller, AdiveryUnity.AdiveryError args)
    {
        Debug.Log("placement: " + args.PlacementId + " error: " + args.Reason);
        loading.SetActive(false);
    }

    public class ResultClass
    {
        public bool done;
    }
}
