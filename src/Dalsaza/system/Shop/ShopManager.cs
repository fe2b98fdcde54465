/*
 * Runs the in-app shop page through the Myket billing plugin. Show pauses the game, rebuilds the
 * item displays and starts billing; Hide resumes time and unbinds. A purchase calls
 * purchaseProduct, then OnMyketPurchaseSucceeded consumes it, then OnMyketConsumePurchase grants
 * either a shop item's rewards or the callback stored by the package overload of Purchuse. buyItem
 * decides which, so only the latest purchase is told apart. In the editor both overloads grant at
 * once without billing.
 */
using System;
using System.Collections.Generic;
using Dalsaza.system.Currency;
using MyketPlugin;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Events;
using GameAnalyticsSDK;
using BreakInfinity;

namespace Dalsaza.system.Shop
{
    public class ShopManager : PageStructure
    {
        public string bazzarKey = "YOUR_BAZAAR_PUBLIC_KEY";

        /// <summary>
        /// Passed to MyketIAB.init in StartMarket.
        /// </summary>
        public string myketKey = "YOUR_MYKET_PUBLIC_KEY";
        
        /// <summary>
        /// Product names, rebuilt from items on each StartMarket.
        /// </summary>
        private readonly List<string> itemsList = new List<string>();

        private enum StoreType
        {
            CafeBazaar,
            Myket,
            PlayStore,
            Telegram
        }

        [SerializeField] private StoreType storeType;
        public static ShopManager Instance;

        [Serializable]
        public class Item
        {
            public string name;
            public Sprite icon;
            public ObscuredFloat price;
            public ObscuredInt priceTelegram;
            public CurrencyManager.CurrencyNeeded[] reward;
            public ItemShopController item;
            public bool Bestselling;

            public void Init(Sprite _sprite)
            {
                item.Init(this, _sprite);
            }
        }

        public Item[] items;
        public Sprite telegramIcon, rialIcon;
        public ButtonController back_btn;
        /// <summary>
        /// Guards the event subscriptions, so repeated StartMarket calls add each handler only
        /// once.
        /// </summary>
        private bool initMyket;
        public bool active;
        /// <summary>
        /// True for a shop-item purchase and false for a package purchase. Each Purchuse call sets
        /// it, and the consume event reads it.
        /// </summary>
        public bool buyItem;
        private UnityAction action;
        string package;

        /// <summary>
        /// Also runs on every Show, so the back button, GameManager.shop, the item displays and
        /// Instance are set again each time the page opens. Instance stays null until the first
        /// Init.
        /// </summary>
        public override void Init()
        {
            base.Init();
            back_btn.onClick = Hide;

            GameManager.shop = this;

            for (int i = 0; i < items.Length; i++)
            {
                items[i].Init(rialIcon);
            }
            Instance = this;
        }

        private void Awake()
        {
        }

        public void Start()
        {
            GameAnalytics.NewDesignEvent(storeType.ToString());
        }

        public override void Show()
        {
            Init();
            // A timeScale of 0 pauses scaled time while the shop is open; Hide sets it back to 1.
            Time.timeScale = 0f;
            base.Show();
            StartMarket();
        }
        public void StartMarket()
        {
            active = true;
            // Billing is set up on every Show, and StopMarket unbinds it on Hide.
            MyketIAB.init(myketKey);
            itemsList.Clear();
            for (int i = 0; i < items.Length; i++)
            {
                itemsList.Add(items[i].name);
            }
            MyketIAB.enableLogging(true);
            if (!initMyket)
            {
                IABEventManager.purchaseSucceededEvent += OnMyketPurchaseSucceeded;
                IABEventManager.consumePurchaseSucceededEvent += OnMyketConsumePurchase;
                initMyket = true;
            }
        }

        /// <summary>
        /// The last argument to rewardShower.Show falls with the reward count: above 10000 gives
        /// 20, above 1000 gives 10, above 100 gives 6, above 10 gives 4, above 5 gives 2, and
        /// anything else gives 1. So a count of 250 passes 6, and exactly 10 passes 2.
        /// </summary>
        public void AddReward(ShopManager.Item _rewards, string _category, string _item)
        {
            for (int i = 0; i < _rewards.reward.Length; i++)
            {
                if (_rewards.reward[i].count > 10000)
                {
                    GameManager.rewardShower.Show(_rewards.reward[i], _category, _item, _rewards.item.transform.position, _rewards.reward[i].GetPosShower, 20);
                }
                else if (_rewards.reward[i].count > 1000)
                {
                    GameManager.rewardShower.Show(_rewards.reward[i], _category, _item, _rewards.item.transform.position, _rewards.reward[i].GetPosShower, 10);
                }
                else if (_rewards.reward[i].count > 100)
                {
                    GameManager.rewardShower.Show(_rewards.reward[i], _category, _item, _rewards.item.transform.position, _rewards.reward[i].GetPosShower, 6);
                }
                else if (_rewards.reward[i].count > 10)
                {
                    GameManager.rewardShower.Show(_rewards.reward[i], _category, _item, _rewards.item.transform.position, _rewards.reward[i].GetPosShower, 4);
                }
                else if (_rewards.reward[i].count > 5)
                {
                    GameManager.rewardShower.Show(_rewards.reward[i], _category, _item, _rewards.item.transform.position, _rewards.reward[i].GetPosShower, 2);
                }
                else
                {
                    GameManager.rewardShower.Show(_rewards.reward[i], _category, _item, _rewards.item.transform.position, _rewards.reward[i].GetPosShower, 1);
                }

                print(JsonUtility.ToJson(_rewards.reward[i]));

            }
        }

        public override void UpdateAction(GameManager.State _state)
        {
            base.UpdateAction(_state);
        }
        public override void Hide()
        {
            base.Hide();
            Time.timeScale = 1f;
            StopMarket();
        }
        public void StopMarket()
        {
            // Unbinds only if StartMarket has run since the last stop.
            if (active)
            {
                MyketIAB.unbindService();
            }
            active = false;
        }
        public void Purchuse(ShopManager.Item _item)
        {
            buyItem = true;
            print("Purchuse");
            // In the editor the reward is granted at once, with empty analytics labels and no
            // store call.
            if (Application.isEditor)
            {
                AddReward(_item, "", "");
                return;
            }
            print(_item);
            print("Purchuse _ Myket");
            MyketIAB.purchaseProduct(_item.name);
        }
        /// <summary>
        /// Stores the package and the callback for the consume event; the callback runs only after
        /// the store reports the consumption.
        /// </summary>
        public void Purchuse(string _package, UnityAction _action)
        {
            package = _package;
            buyItem = false;
            action = _action;
            print("Purchuse");
            if (Application.isEditor)
            {
                _action.Invoke();
                return;
            }
            print(_package);
            print("Purchuse _ Myket");
            MyketIAB.purchaseProduct(_package);
        }
        public void OnMyketPurchaseSucceeded(MyketPurchase purchase)
        {
            print("OnMyketPurchaseSucceeded");
            // Consuming triggers OnMyketConsumePurchase, which grants the result.
            MyketIAB.consumeProduct(purchase.ProductId);
        }
        public void OnMyketConsumePurchase(MyketPurchase purchase)
        {
            print("OnMyketConsumePurchase");
            if (!buyItem)
            {
                action.Invoke();
                GameAnalytics.NewBusinessEvent("USD", 29900, "Coin Pack", package, "Game Play");
            }
            else
            {
                // Finds the item by product id; the first match is rewarded and the method
                // returns, and an unknown id grants nothing.
                for (int i = 0; i < items.Length; i++)
                {
                    if (items[i].name == purchase.ProductId)
                    {
                        GameAnalytics.NewBusinessEvent("Purchuse : ", (int)items[i].price, "Id : ", purchase.ProductId, "Rial");
                        AddReward(items[i], "IAP", purchase.ProductId);
                        GameAnalytics.NewBusinessEvent("USD", (int)items[i].price, "Coin Pack", purchase.ProductId, "Game Play");

                        print(items[i].name + "_" + items[i].reward[0].nowValue.ToString());
                        return;
                    }
                }

            }
        }
        public void OnMyketError(string obj)
        {
        }
        /// <summary>
        /// Removes the handlers added in StartMarket so the static events no longer refer to this
        /// shop.
        /// </summary>
        private void OnApplicationQuit()
        {
            IABEventManager.purchaseSucceededEvent -= OnMyketPurchaseSucceeded;
            IABEventManager.consumePurchaseSucceededEvent -= OnMyketConsumePurchase;
        }
        /// <summary>
        /// Replaces every element that contains _findString with the whole of _replaceString.
        /// meshLine stays -1, so every element is checked. The array is changed in place, and the
        /// same array is returned.
        /// </summary>
        string[] ChangeFile(string[] data, string _findString, string _replaceString)
        {
            int meshLine = -1;
            for (int i = 0; i < data.Length && meshLine == -1; i++)
            {
                if (data[i].Contains(_findString))
                {
                    data[i] = _replaceString;
                }
            }
            return data;
        }
    }
}
