using System;
using UnityEngine;

namespace AdiveryUnity
{
    /// <summary>
    /// Event data for a failed ad, giving the placement that failed and the reason text.
    /// </summary>
    public class AdiveryError : EventArgs
    {
        public string PlacementId;
        public string Reason;
    }
}
