/*
 * Keeps a billboard RectTransform on this object's screen position every frame and fills it with a
 * Tapsell native ad. An ad is requested on enable when show is set, and when the GamePlay state is
 * passed to Show. The success callback swaps the stored ad id and calls ShowBannerNative(string).
 * That method finds the view objects by name, adds colliders, builds a NativeAdView from them and
 * shows the ad. Disabling the object destroys the current ad.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AdsBanner : MonoBehaviour
{
    public string ZoneID = "YOUR_TAPSELL_ZONE_ID";
    private string _adId;
    public RectTransform bilbord;
    /// <summary>
    /// When false, enabling the object does not request an ad; passing the GamePlay state to Show
    /// still does.
    /// </summary>
    public bool show = true;

    public GameObject advertiser, banner, description, icon, title, adChoices, cta;

    void OnEnable()
    {
        if (show)
            ShowBannerNative();
        // Set here as well as in LateUpdate so the billboard is at the right screen point on the
        // first frame; both need a camera tagged MainCamera for Camera.main to work.
        bilbord.transform.position = Camera.main.WorldToScreenPoint(transform.position);
    }

    public void OnDisable()
    {
        // Releases the ad held in _adId when the object is disabled; re-enabling requests a fresh
        // ad when show is true.
        Tapsell.Mediation.Tapsell.DestroyNativeAd(_adId);
    }

    void LateUpdate()
    {
        bilbord.transform.position = Camera.main.WorldToScreenPoint(transform.position);
    }

    public void Show(GameManager.State _state)
    {
        if (_state == GameManager.State.GamePlay)
            ShowBannerNative();
    }

    public void ShowBannerNative()
    {
        // The request is asynchronous; on failure only a log line is written, and any ad already
        // shown stays in place.
        Tapsell.Mediation.Tapsell.RequestNativeAd(ZoneID, (adId =>
                                            {
                                                Debug.Log("onNativeAd Request Success");
                                                // The ad shown before is destroyed, as its id is replaced.
                                                Tapsell.Mediation.Tapsell.DestroyNativeAd(_adId);
                                                _adId = adId;
                                                ShowBannerNative(adId);
                                            }),
                                                                                () =>
                                                                                {
                                                                                    Debug.Log("onNativeAd Request Failed");
                                                                                });
    }

    public void ShowBannerNative(string _value)
    {
        print(1);
        // GameObject.Find only returns active objects, so all seven named objects must be active
        // in the scene, or the .gameObject access throws.
        advertiser = GameObject.Find("Advertiser_Bilbord").gameObject;
        print(2);
        banner = GameObject.Find("Banner_Bilbord").gameObject;
        print(3);
        description = GameObject.Find("Description_Bilbord").gameObject;
        print(4);
        icon = GameObject.Find("Icon_Bilbord").gameObject;
        print(5);
        title = GameObject.Find("Title_Bilbord").gameObject;
        print(6);
        adChoices = GameObject.Find("AdChoices_Bilbord").gameObject;
        print(7);
        cta = GameObject.Find("CTA_Bilbord").gameObject;
        print(8);

        banner.GetComponent<Image>().enabled = true;
        print(9);
        advertiser.AddComponent<BoxCollider>();
        banner.AddComponent<BoxCollider>();
        description.AddComponent<BoxCollider>();
        icon.AddComponent<BoxCollider>();
        title.AddComponent<BoxCollider>();
        adChoices.AddComponent<BoxCollider>();
        cta.AddComponent<BoxCollider>();

        {
            var nativeAdView = (new Tapsell.Mediation.Show.Native.NativeAdView.Builder())
                .WithAdvertiserText(advertiser)
                .WithBannerImage(banner)
                .WithDescriptionText(description)
                .WithIconImage(icon)
                .WithTitleText(title)
                .WithAdChoicesImage(adChoices)
                .WithCtaButton(cta)
                .Build();

            // Shows the ad held in _adId, which the success callback assigns just before calling
            // this method.
            Tapsell.Mediation.Tapsell.ShowNativeAd(
                _adId,
                nativeAdView,
                () =>
                {
                    Debug.Log("onNativeAd impression");
                },
                () =>
                {
                    Debug.Log("onNativeAd click");
                },
                (message) =>
                {
                    Debug.Log("onNativeAd showFailed: " + message);
                });
        }
    }

    [ContextMenu("find")]
    public void Find()
    {

    }
}
