/*
 * Throttles interstitial ads. Every Show call is counted, but only every delaycall-th call asks
 * the mediation for an ad. That ad is shown as soon as it loads.
 */
using UnityEngine;

public class AdsBannerInterstitial : MonoBehaviour
{
    public string ZoneID = "YOUR_TAPSELL_ZONE_ID";

    public int delaycall = 2;
    private int _viewType;

    public void Show()
    {
        _viewType++;
        // With delaycall 2, calls 1 and 3 skip and calls 2 and 4 request an ad; delaycall must be
        // non-zero for the modulo.
        if (_viewType % delaycall == 0)
        {
            Debug.Log("------ Show");
            Tapsell.Mediation.Tapsell.RequestInterstitialAd(ZoneID, Succes, Failed);
        }
    }

    public void Succes(string _key)
    {
        Debug.Log("Succes Interstitial banner");
        Debug.Log(_key);
        Tapsell.Mediation.Tapsell.ShowInterstitialAd(_key, null, null, null, null);
        Debug.Log("Show Interstitial banner");
    }

    public void Failed()
    {
        Debug.Log("Failed Interstitial banner");
    }

}
