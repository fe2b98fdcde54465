/*
 * Exchanges one currency for another. Start binds the button to Convert and shows both amounts,
 * and Convert spends the needed amount and credits the reward only when the player holds enough.
 * OnValidate repeats the display step so inspector edits show at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Currency
{
    public class CurrencyConvertorController : MonoBehaviour
    {
        public Button convert_Btn;
        public ItemSubShowerShop neededItem;
        public ItemSubShowerShop rewardItem;
        public CurrencyManager.CurrencyNeeded currencyNeeded;
        public CurrencyManager.CurrencyNeeded currencyReward;

        private void Start()
        {
            if (convert_Btn != null)
            {
                // Clearing first leaves Convert as the button's only listener.
                convert_Btn.onClick.RemoveAllListeners();
                convert_Btn.onClick.AddListener(Convert);
            }

            neededItem.Init(currencyNeeded);
            rewardItem.Init(currencyReward);
        }

        public void Convert()
        {
            if (CurrencyManager.Instance.ChekCount(currencyNeeded))
            {
                CurrencyManager.Instance.UseCurrency(currencyNeeded, "Convert", "");
                CurrencyManager.Instance.AddCurrency(currencyReward, "Convert", "");
            }
        }

        private void OnValidate()
        {
            neededItem.Init(currencyNeeded);
            rewardItem.Init(currencyReward);
        }
    }
}
