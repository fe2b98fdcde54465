// Stand-in for the GameAnalytics SDK's GameAnalyticsSDK.GameAnalytics (not the makers' code): a plain analytics service
// that prints each event; only what the game's scripts call. The enums come from src/GameAnalyticsSDK.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        static bool initialized;

        public static void Initialize()
        {
            if (initialized)
            {
                Debug.Log("GameAnalytics: already initialized");
                return;
            }
            initialized = true;
            Debug.Log("GameAnalytics: initialized");
        }

        public static void NewDesignEvent(string eventName) =>
            Send("design " + eventName);

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01) =>
            Send("progression " + progressionStatus + " " + progression01);

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType) =>
            Send("business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);

        public static void NewAdEvent(GAAdAction adAction, GAAdType adType, string adSdkName, string adPlacement) =>
            Send("ad " + adAction + " " + adType + " " + adSdkName + " " + adPlacement);

        static void Send(string text) =>
            Debug.Log("GameAnalytics: " + text + (initialized ? "" : " (before Initialize)"));
    }
}
