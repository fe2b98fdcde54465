using System;
using UnityEngine;

namespace AdiveryUnity
{
    /// <summary>
    /// Event data for a finished rewarded ad; IsRewarded reports whether the placement granted the
    /// reward.
    /// </summary>
    public class AdiveryReward : EventArgs
    {
        public string PlacementId;
        public bool IsRewarded;
    }

}
