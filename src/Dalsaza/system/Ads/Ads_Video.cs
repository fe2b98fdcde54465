/*
 * Wraps a video-ad provider behind a singleton. Init hands two callbacks to the Tapselly
 * component, which set or clear the ready flag, and ShowVideo forwards the reward, close and error
 * callbacks only while that flag is true. CheckCountry is a coroutine that fetches a JSON
 * description of the caller's network location and passes it, parsed into CountryData, to a
 * callback.
 */
using Dalsaza.Helper.Singleton;
using Newtonsoft.Json;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace Dalsaza.system.Ads
{
    public class Ads_Video : Singleton<Ads_Video>
    {
        public event Action endAction;
        public bool ready = false;
        public Tapselly tapselly;

        public void Init()
        {
            tapselly.Init(SuccecInit, FailInit);
        }

        public void SuccecInit()
        {
            ready = true;
        }

        public void FailInit()
        {
            ready = false;
        }

        public void ShowVideo(Action _onReward, Action _onClose, Action _onError)
        {
            // When not ready the call returns without invoking any of the three callbacks.
            if (ready)
            {
                tapselly.ShowVideo(_onReward, _onClose, _onError);
            }
        }

        private void LoadData(CountryData _data)
        {
            print("Load Adivery");
        }

        public IEnumerator CheckCountry(UnityAction<CountryData> result)
        {
            UnityWebRequest request = UnityWebRequest.Get("http://ip-api.com/json");
            yield return request.SendWebRequest();
            // On a failed request only the error is logged and result is never called, so a caller
            // waiting on it gets no answer.
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log(request.error);
            }
            else
            {
                print(request.downloadHandler.text);
                result(JsonConvert.DeserializeObject<CountryData>(request.downloadHandler.text));
            }
            request.Dispose();
        }

        public class CountryData
        {
            public string status;
            public string country;
            public string countryCode;
            public string region;
            public string regionName;
            public string city;
            public string zip;
            public double lat;
            public double lon;
            public string timezone;
            public string isp;
            public string org;
            /// <summary>
            /// The @ prefix is needed because as is a C# keyword; the field still matches the JSON
            /// key as.
            /// </summary>
            public string @as;
            public string query;
        }
    }
}
