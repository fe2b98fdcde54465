/*
 * Holds the provider key and zone identifier, and the Init and ShowVideo entry points that
 * Ads_Video calls with its callbacks.
 */
using System;
using UnityEngine;

namespace Dalsaza.system.Ads
{
    public class Tapselly : MonoBehaviour
    {
        public string tapsellKey = "YOUR_TAPSELL_KEY";
        public string Zone_Id = "YOUR_ZONE_ID";

        public void ShowVideo(Action _onReward, Action _onClose, Action _onError)
        {
        }

        internal void Init(Action _succec, Action _fail)
        {
        }
    }
}
