/*
 * Singleton that, on Awake, reads a list of named ad entries from SpecialData.ads. Each entry is a
 * name and a key.
 */
using UnityEngine;
using UnityEngine.Events;
using Newtonsoft.Json;
using Dalsaza.Helper.Singleton;

namespace Dalsaza.Money.ADS
{
    public class AdsController : Singleton<AdsController>
    {
        [System.Serializable]
        public class ADS
        {
            public string name;
            public string key;
        }
        public SpecialData.Ads nowAds;
        public ADS[] ads;

        void Awake()
        {
            base.Awake();
            // The source string uses '|' where JSON needs double quotes. Replacing them gives JSON
            // that Newtonsoft can parse into ADS[].
            ads = JsonConvert.DeserializeObject<ADS[]>(SpecialData.ads.Replace("|", "\""));
        }
        void Start()
        {
            print("--------------Show Ads");
        }
        public void Show(SpecialData.Ads _type, UnityAction _reward = null)
        {
            print("PlayAds");
        }

        public void Save()
        {
        }

    }
}
