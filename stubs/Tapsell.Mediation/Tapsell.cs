// Stand-in for the Tapsell mediation SDK (not the makers' code): a plain ad service; only what the game's scripts call.
// A request answers at once, through its callback, with a new ad id; a show answers through its callbacks; every call prints.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tapsell.Mediation
{
    public static class Tapsell
    {
        enum Kind { Rewarded, Interstitial, Banner, Native }

        sealed class Ad
        {
            public Kind kind;
            public string zone;
            public bool shown;
            public Show.Native.NativeAdView view;
        }

        static readonly Dictionary<string, Ad> ads = new Dictionary<string, Ad>();
        static int counter;

        public static void RequestRewardedAd(string zoneId, Action<string> onSuccess, Action onFailure) =>
            Load(Kind.Rewarded, zoneId, "", onSuccess, onFailure);

        public static void RequestInterstitialAd(string zoneId, Action<string> onSuccess, Action onFailure) =>
            Load(Kind.Interstitial, zoneId, "", onSuccess, onFailure);

        public static void RequestBannerAd(string zoneId, Request.BannerSize size, Action<string> onSuccess, Action onFailure) =>
            Load(Kind.Banner, zoneId, " " + size, onSuccess, onFailure);

        public static void RequestNativeAd(string zoneId, Action<string> onSuccess, Action onFailure) =>
            Load(Kind.Native, zoneId, "", onSuccess, onFailure);

        /// <summary>Impression, rewarded, then close (completed).</summary>
        public static void ShowRewardedAd(string adId, Action onImpression, Action onClick,
            Action<Show.AdShowCompletionState> onClosed, Action<string> onFailed, Action onRewarded)
        {
            if (!Usable(adId, Kind.Rewarded, "ShowRewardedAd", onFailed, out var ad)) return;
            ad.shown = true;
            Debug.Log("Tapsell: ShowRewardedAd " + adId + ": impression, rewarded, close");
            // No show in this stub ever calls onClick, since no tap happens; the SDK calls it when
            // the player taps the ad.
            onImpression?.Invoke();
            onRewarded?.Invoke();
            ads.Remove(adId);
            onClosed?.Invoke(Show.AdShowCompletionState.Completed);
        }

        /// <summary>Impression, then close (completed).</summary>
        public static void ShowInterstitialAd(string adId, Action onImpression, Action onClick,
            Action<Show.AdShowCompletionState> onClosed, Action<string> onFailed)
        {
            if (!Usable(adId, Kind.Interstitial, "ShowInterstitialAd", onFailed, out var ad)) return;
            ad.shown = true;
            Debug.Log("Tapsell: ShowInterstitialAd " + adId + ": impression, close");
            onImpression?.Invoke();
            ads.Remove(adId);
            onClosed?.Invoke(Show.AdShowCompletionState.Completed);
        }

        public static void ShowBannerAd(string adId, Show.Banner.BannerPosition position, Action onImpression, Action onClick, Action<string> onFailed)
        {
            if (!Usable(adId, Kind.Banner, "ShowBannerAd", onFailed, out var ad)) return;
            ad.shown = true;
            // Nothing is put on screen here; the banner is only marked shown and logged, whereas
            // the SDK displays it at the given position.
            Debug.Log("Tapsell: ShowBannerAd " + adId + " at " + position + ": impression");
            onImpression?.Invoke();
        }

        /// <summary>Keeps the view the ad is drawn into, then calls impression.</summary>
        public static void ShowNativeAd(string adId, Show.Native.NativeAdView view, Action onImpression, Action onClick, Action<string> onFailed)
        {
            if (view == null)
            {
                Debug.Log("Tapsell: ShowNativeAd " + adId + " failed: no view");
                onFailed?.Invoke("no view given for native ad " + adId);
                return;
            }
            if (!Usable(adId, Kind.Native, "ShowNativeAd", onFailed, out var ad)) return;
            ad.shown = true;
            ad.view = view;
            Debug.Log("Tapsell: ShowNativeAd " + adId + " in " + view + ": impression");
            onImpression?.Invoke();
        }

        public static void DestroyBannerAd(string adId) => Destroy(adId, Kind.Banner, "DestroyBannerAd");

        public static void DestroyNativeAd(string adId) => Destroy(adId, Kind.Native, "DestroyNativeAd");

        static void Load(Kind kind, string zone, string detail, Action<string> onSuccess, Action onFailure)
        {
            if (string.IsNullOrEmpty(zone))
            {
                Debug.Log("Tapsell: Request" + kind + "Ad failed: no zone id");
                onFailure?.Invoke();
                return;
            }
            var adId = kind.ToString().ToLowerInvariant() + "-" + (++counter);
            ads[adId] = new Ad { kind = kind, zone = zone };
            Debug.Log("Tapsell: Request" + kind + "Ad " + zone + detail + " -> " + adId);
            onSuccess?.Invoke(adId);
        }

        static bool Usable(string adId, Kind kind, string call, Action<string> onFailed, out Ad ad)
        {
            string problem = null;
            if (adId == null || !ads.TryGetValue(adId, out ad)) { ad = null; problem = "no loaded ad " + (adId ?? "(null)"); }
            else if (ad.kind != kind) problem = "ad " + adId + " is a " + ad.kind + " ad";
            else if (ad.shown && (kind == Kind.Rewarded || kind == Kind.Interstitial)) problem = "ad " + adId + " was already shown";
            if (problem == null) return true;
            Debug.Log("Tapsell: " + call + " failed: " + problem);
            onFailed?.Invoke(problem);
            return false;
        }

        static void Destroy(string adId, Kind kind, string call)
        {
            if (adId != null && ads.TryGetValue(adId, out var ad) && ad.kind == kind)
            {
                ads.Remove(adId);
                Debug.Log("Tapsell: " + call + " " + adId + " destroyed");
            }
            else
            {
                Debug.Log("Tapsell: " + call + " " + (adId ?? "(null)") + ": no such ad");
            }
        }
    }
}

namespace Tapsell.Mediation.Request
{
    public enum BannerSize { Banner32050 }
}

namespace Tapsell.Mediation.Show
{
    /// <summary>How a full-screen ad ended, passed to its close callback.</summary>
    public enum AdShowCompletionState { Completed, Skipped, Unknown }
}

namespace Tapsell.Mediation.Show.Banner
{
    public enum BannerPosition { Top, Bottom }
}

namespace Tapsell.Mediation.Show.Native
{
    /// <summary>The scene objects a native ad is drawn into; only the title is kept, for the log.</summary>
    public sealed class NativeAdView
    {
        public GameObject TitleText { get; private set; }

        public override string ToString() => "native view (title " + (TitleText != null ? TitleText.name : "none") + ")";

        public sealed class Builder
        {
            readonly NativeAdView view = new NativeAdView();
            public Builder WithAdvertiserText(GameObject value) { return this; }
            public Builder WithBannerImage(GameObject value) { return this; }
            public Builder WithDescriptionText(GameObject value) { return this; }
            public Builder WithIconImage(GameObject value) { return this; }
            public Builder WithTitleText(GameObject value) { view.TitleText = value; return this; }
            public Builder WithAdChoicesImage(GameObject value) { return this; }
            public Builder WithCtaButton(GameObject value) { return this; }
            public NativeAdView Build() => view;
        }
    }
}
