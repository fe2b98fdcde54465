// Stand-in for the Myket in-app billing plugin (not the makers' code): a plain billing service that answers unpaid;
// only what the game's scripts call, plus one switch for tests (MyketIABStandIn.Paid).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyketPlugin
{
    /// <summary>A purchase the billing service made.</summary>
    public class MyketPurchase
    {
        public string ProductId { get; }
        public string OrderId { get; }

        public MyketPurchase(string productId, string orderId)
        {
            ProductId = productId;
            OrderId = orderId;
        }

        public override string ToString() => "MyketPurchase " + ProductId + " order " + OrderId;
    }

    public static class IABEventManager
    {
        public static event Action<MyketPurchase> purchaseSucceededEvent;
        public static event Action<MyketPurchase> consumePurchaseSucceededEvent;

        internal static void RaisePurchaseSucceeded(MyketPurchase purchase) => purchaseSucceededEvent?.Invoke(purchase);
        internal static void RaiseConsumeSucceeded(MyketPurchase purchase) => consumePurchaseSucceededEvent?.Invoke(purchase);
    }

    /// <summary>Test switch only: nothing in the game, the stand-ins or the example sets it.</summary>
    public static class MyketIABStandIn
    {
        /// <summary>When true, a purchase is paid (for a test's own call); false by default: every purchase goes unpaid.</summary>
        public static bool Paid { get; set; }
    }

    public static class MyketIAB
    {
        static string publicKey;
        static bool bound;
        static bool logging;
        static int orders;
        // Purchases paid and not yet consumed, by product id.
        static readonly Dictionary<string, MyketPurchase> owned = new Dictionary<string, MyketPurchase>();

        public static void init(string key)
        {
            publicKey = key;
            bound = true;
            Debug.Log("Myket: billing service bound");
        }

        public static void enableLogging(bool shouldEnable)
        {
            logging = shouldEnable;
            Debug.Log("Myket: logging " + (shouldEnable ? "on" : "off"));
        }

        public static void unbindService()
        {
            bound = false;
            Debug.Log("Myket: billing service unbound");
        }

        public static void purchaseProduct(string productId)
        {
            if (!bound)
            {
                Debug.Log("Myket: purchase of " + productId + " failed: billing service not bound");
                return;
            }
            if (owned.ContainsKey(productId))
            {
                Debug.Log("Myket: purchase of " + productId + " failed: item already owned and not consumed");
                return;
            }
            if (!MyketIABStandIn.Paid)
            {
                Debug.Log("Myket: purchase of " + productId + " was not paid");
                return;
            }
            orders++;
            var purchase = new MyketPurchase(productId, "order-" + orders);
            owned[productId] = purchase;
            Debug.Log("Myket: purchase of " + productId + " paid, " + purchase.OrderId);
            IABEventManager.RaisePurchaseSucceeded(purchase);
        }

        public static void consumeProduct(string productId)
        {
            if (!bound)
            {
                Debug.Log("Myket: consume of " + productId + " failed: billing service not bound");
                return;
            }
            if (productId == null || !owned.TryGetValue(productId, out var purchase))
            {
                Debug.Log("Myket: consume of " + productId + " failed: item not owned");
                return;
            }
            owned.Remove(productId);
            Debug.Log("Myket: consumed " + productId + ", " + purchase.OrderId);
            IABEventManager.RaiseConsumeSucceeded(purchase);
        }
    }
}
