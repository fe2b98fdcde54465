/*
 * Shows one shop item's icon, price, rewards and best-seller badge, and passes its buy button on
 * to ShopManager.Purchuse.
 */
using Dalsaza.system.Currency;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
namespace Dalsaza.system.Shop
{
    public class ItemShopController : MonoBehaviour
    {
        public ButtonController buyBtn;
        public RTLTextMeshPro priceTxt;
        public ItemSubShowerShop[] countRewardTxt;
        public Image icon;
        public Image iconMoney_img;
        public GameObject bestselling;
        public ShopManager.Item item;
        internal void Init(ShopManager.Item _item, Sprite _iconMoney)
        {
            item = _item;
            icon.sprite = _item.icon;
            int length = _item.reward.Length;
            // Reward slots beyond the item's reward count are hidden, and rewards beyond the
            // number of slots are not shown.
            for (int i = 0; i < countRewardTxt.Length; i++)
            {
                if (i < length)
                {
                    countRewardTxt[i].Init(_item.reward[i]);
                }
                else
                {
                    countRewardTxt[i].Hide();
                }
            }
            // Integer division by 100 drops the last two digits, then a float division by 10
            // follows: 299000 gives 2990 and then 299, while 12345 gives 123 and then 12.3.
            priceTxt.text = ((int)_item.price / 100 / 10f).ToString() + " تومن";
            buyBtn.onClick = Buy;
            bestselling.SetActive(_item.Bestselling);
            iconMoney_img.sprite = _iconMoney;
            icon.SetNativeSize();
        }

        public void Buy(){
            print("Buy");
            ShopManager.Instance.Purchuse(item);
        }
    }
}
