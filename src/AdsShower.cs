/*
 * Holds a video button, minimum and maximum currency rewards and a private reward flag.
 */
using Dalsaza.system.Currency;
using UnityEngine;
using UnityEngine.UI;

public class AdsShower : MonoBehaviour
{
    public Button showVideo_btn;
    public CurrencyManager.CurrencyNeeded minReward;
    public CurrencyManager.CurrencyNeeded maxReward;

    private bool reward;
}
