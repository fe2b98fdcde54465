/*
 * Shows a cross-promotion banner for a game that is not yet installed, and reports views, clicks
 * and installs to a web API. Show counts calls and starts showAd on every countShow-th one; showAd
 * fetches the game list when the list is empty, then ADShowing picks a random uninstalled game.
 * ADShowing downloads that game's banner and then its icon, and only the icon callback opens the
 * panel and starts the close-button countdown. QuitAds and ClickAds post a view, or a view plus a
 * click, through SendDetail. ClickAds also saves the package under "ClickedGame", which
 * ChekInstall checks each time the app regains focus so it can post an install and clear the key.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using RTLTMPro;
using UnityEngine.Events;

namespace Dalsaza.Server
{
    public class BannerAdsDalsaza : MonoBehaviour
    {
        #region Data
        /// <summary>
        /// Game entry as returned by the list API: PhotoL and PhotoP are the landscape and portrait
        /// banners, Icon is shown beside the name, Link is opened on click, and Package is checked
        /// against installed apps.
        /// </summary>
        [Serializable]
        public class Game
        {
            public int ID;
            public string GameName;
            public string Link;
            public string Icon;
            public string PhotoP;
            public string PhotoL;
            public string Package;
            public string Category;
        }

        /// <summary>
        /// Body of the AddInfo POST. JsonUtility serializes only the public fields of
        /// [Serializable] types, so these must stay fields.
        /// </summary>
        [Serializable]
        public class BannerSend
        {
            public string Package;
            public bool View;
            public bool Click;
            public bool Install;
        }

        public class BannerInfo
        {
            public string GameName;
            public int View;
            public int Click;
            public int Install;
            public DateTime Time;
        }
        /// <summary>
        /// Envelope for both API responses. It has no parameterless constructor, so Newtonsoft.Json
        /// fills it through this constructor, matching JSON property names to the parameter names.
        /// </summary>
        public class ApiResponse<T>
        {
            public bool Success { get; set; }
            public T Data { get; set; }
            public string Message { get; set; } = string.Empty;

            public ApiResponse(bool success, string message, T data)
            {
                Success = success;
                Message = message;
                Data = data;
            }
        }
        #endregion
        #region Type
        public enum Category
        {
            Casual,
            Action
        }
        public enum TypeDevice
        {
            LandScape,
            Portrait
        }
        #endregion

        /// <summary>
        /// When set, every OnEnable counts as one Show call, so the banner appears on every
        /// countShow-th enable.
        /// </summary>
        public bool showAuto = false;

        [Header("Config")]
        public bool testEditor = false;
        public Category category;
        public TypeDevice type;

        [Header("Panel")]
        public GameObject panel_pnl;
        public RTLTextMeshPro name_txt;
        public RawImage icon_img;
        public RawImage banner_img;
        public Image loading_img;
        public Button click_btn;
        public Button quit_btn;

        /// <summary>
        /// Show takes the counter modulo this value, so it must be positive; a value of 0 makes the
        /// modulo throw DivideByZeroException.
        /// </summary>
        public int countShow = 5;
        public float delayClose = 2f;
        public List<Game> nowAds = new List<Game>();

        private bool click = false;
        private int index = -1;
        private string nameAds = string.Empty;
        private string SavePathPhoto = string.Empty;
        /// <summary>
        /// Number of Show calls made on this instance; it is not saved, so the cycle restarts with
        /// each load.
        /// </summary>
        private int counterShow;

        public static BannerAdsDalsaza Instance;
        public void OnEnable()
        {
            if (showAuto)
            {
                // OnEnable runs before Start, but showAd waits one second before acting, so by
                // then Start has hidden the panel and wired the buttons.
                Show();
            }
        }

        private void Start()
        {
            panel_pnl.SetActive(false);
            click_btn.onClick.RemoveAllListeners();
            click_btn.onClick.AddListener(ClickAds);
            quit_btn.onClick.RemoveAllListeners();
            quit_btn.onClick.AddListener(QuitAds);

            Instance = this;
        }


        public void Show()
        {
            // The counter is incremented first, so with countShow 5 the ad starts on calls 5, 10,
            // 15 and so on. Unlike ShowAds, this path makes no network check.
            counterShow++;

            if(counterShow % countShow == 0)
            {
                print("---> Show Dalsaza Add");
                StartCoroutine(showAd());
            }
        }

        public void OnApplicationFocus(bool focus)
        {
            // Focus returns when the player comes back from the store page opened by ClickAds, so
            // an install from that click is detected here.
            if (focus)
            {
                print("OnFocus");
                ChekInstall();
            }
        }

        public void ChekInstall()
        {
            string _pckage = PlayerPrefs.GetString("ClickedGame", string.Empty);
            print(_pckage);
            if (_pckage != string.Empty && CheckAppExistInAndroid(_pckage))
            {
                // The key is cleared only inside the callback, which SendDetail runs only on a
                // successful response; a failed report leaves "ClickedGame" set, and it is tried
                // again at the next focus.
                StartCoroutine(SendDetail(_pckage, false, false, true, () =>
                {
                    CleadCashClickedGame();
                }));
            }
        }
        public void CleadCashClickedGame()
        {
            PlayerPrefs.SetString("ClickedGame", string.Empty);
            print("Reset Data");
        }
        public void ShowAds()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("No Intenet");
                return;
            }
            StartCoroutine(showAd());
        }
        private void ADShowing()
        {
            index = -1;
            int i = UnityEngine.Random.Range(0, nowAds.Count);
            while (nowAds.Count > 0 && index == -1)
            {
                if (CheckAppExistInAndroid(nowAds[i].Package))
                {
                    nowAds.RemoveAt(i);
                    print("Founded");
                }
                else
                {
                    index = i;
                    print("Not Found " + index + " _ " + nowAds[i].Package);
                }
                i = UnityEngine.Random.Range(0, nowAds.Count);
            }

            if (index == -1)
            {
                return;
            }

            nameAds = nowAds[index].GameName;

            // Banner first, icon second: each download starts the next step only from its
            // callback, so if either one fails the panel never opens.
            if (type == TypeDevice.LandScape)
                DownloadSprite(nowAds[index].PhotoL, banner_img, () =>
                {
                    DownloadIcon();
                });
            else
                DownloadSprite(nowAds[index].PhotoP, banner_img, () =>
                {
                    DownloadIcon();
                });
        }
        public void DownloadIcon()
        {
            // Relies on the index ADShowing just set; the panel, title and countdown are set up
            // only once the icon is ready.
            DownloadSprite(nowAds[index].Icon, icon_img, () =>
           {
               panel_pnl.SetActive(true);
               quit_btn.interactable = false;
               name_txt.text = nowAds[index].GameName;
               StartCoroutine(loadingQuit());
           });
        }
        IEnumerator showAd()
        {
            yield return new WaitForSeconds(1);

            // A nonempty list is reused without a request; ADShowing has already removed the
            // installed entries from it, so later shows draw from what remains.
            if (nowAds.Count != 0)
            {
                ADShowing();  yield break;
            }

            UnityWebRequest request = UnityWebRequest.Get("https://adserver.example/api/Game/Get");

            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                Debug.LogError(request.error);
            }
            else
            {
                print(request.downloadHandler.text);
                // nowAds is replaced only when the response parses and reports Success. On a
                // network, HTTP or API failure the list stays empty, so the next showAd requests
                // it again.
                ApiResponse<Game[]> response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Game[]>>(request.downloadHandler.text);
                if (response.Success)
                {
                    print(response.Data);
                    nowAds = new List<Game>();
                    nowAds.AddRange(response.Data);
                    ADShowing();
                }
            }

            request.Dispose();
        }



        IEnumerator loadingQuit()
        {
            float startTime = Time.realtimeSinceStartup;

            while (Time.realtimeSinceStartup - startTime < delayClose)
            {
                loading_img.fillAmount = (Time.realtimeSinceStartup - startTime) / delayClose;
                yield return null;
            }
            loading_img.fillAmount = 1;
            quit_btn.interactable = true;
        }
        IEnumerator SendDetail(string _pckage, bool _view, bool _click, bool _install, UnityAction _action)
        {
            BannerSend data = new BannerSend
            {
                Package = _pckage,
                View = _view,
                Click = _click,
                Install = _install
            };
            // --> سریالایز کردن داده ها به جیسون (فایل جیسون ایجاد کردن)
            string json = JsonUtility.ToJson(data);

            UnityWebRequest request = new UnityWebRequest("https://adserver.example/api/BannerAds/AddInfo", "POST");
            // The flags mark which events this record counts for the package; the JSON is posted
            // as raw UTF-8 bytes with a JSON Content-Type header.
            byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(json);
            request.uploadHandler = new UploadHandlerRaw(bodyRaw);
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader("Content-Type", "application/json");
            yield return request.SendWebRequest();

            // --> این ساختار به ما می گوید که در هنگام دریافت داده ها از سرور و یا هنگام فرستادن اطلاعات خطایی در راستای دسترسی به سرور حاصل شده است یعنی بسته فرستاده نشده یا بسته دریافت نشده
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.LogError(request.error);
            }
            else
            {
                print(request.downloadHandler.text);
                // _action runs only when the body parses with Success true; network and HTTP
                // errors are only logged.
                ApiResponse<BannerInfo> response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<BannerInfo>>(request.downloadHandler.text);
                if (response.Success)
                {
                    print(response.Data);
                    if (_action != null)
                    {
                        _action.Invoke();
                    }
                    else
                    {
                        print("Null Action");
                    }
                }
                else
                {
                    print("Error!");
                }
            }

            request.Dispose();
        }
        #region ButtonCallBack
        public void QuitAds()
        {
            click = false;
            panel_pnl.SetActive(false);
            // Closing reports a view only, while ClickAds sends both View and Click as true; both
            // need the index set by ADShowing.
            StartCoroutine(SendDetail(nowAds[index].Package, true, false, false,null));
        }

        public void ClickAds()
        {
            click = true;
            panel_pnl.SetActive(false);
            StartCoroutine(SendDetail(nowAds[index].Package, true, true, false,null));
            Application.OpenURL(nowAds[index].Link);

            // Saved so that ChekInstall can report an install when the player returns to the app.
            PlayerPrefs.SetString("ClickedGame", nowAds[index].Package);
        }
        #endregion
        public void InitPath()
        {
            // The trailing slash lets cache file names be appended directly.
            SavePathPhoto = Application.persistentDataPath + "/";
        }
        public void DownloadSprite(string _url, RawImage _img, Action _endCall)
        {
            print(_url);

            if (SavePathPhoto == string.Empty)
            {
                InitPath();
            }

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("No Intenet");
                return;
            }
            StartCoroutine(download(_url, _img, _endCall));
        }
        IEnumerator download(string _url, RawImage _img, Action _endCall)
        {

            string rawName = _url.Substring(0, _url.LastIndexOf('/'));
            string name = rawName.Substring(rawName.LastIndexOf('/') + 1);

            print("----> " + name);

            // The file path is the name inside persistentDataPath.
            if (!System.IO.File.Exists(SavePathPhoto + name))
            {
                WWW www = new WWW(_url);

                yield return www;
                // A failed download is neither shown nor cached, so the next show fetches it again.
                if (!string.IsNullOrEmpty(www.error))
                {
                    www.Dispose();
                    yield break;
                }
                Texture2D texture = www.texture;
                _img.texture = texture;
                // The texture is re-encoded as PNG before saving. Its width and height are stored
                // under the URL plus "w" and "h", because the cached branch reads them by URL, not
                // by file name.
                System.IO.File.WriteAllBytes(SavePathPhoto + name, texture.EncodeToPNG());
                PlayerPrefs.SetInt(_url, 1);
                PlayerPrefs.SetInt(_url + "w", texture.width);
                PlayerPrefs.SetInt(_url + "h", texture.height);
                if (_endCall != null)
                {
                    _endCall();
                }
                www.Dispose();
            }
            else
            {
                byte[] _data = System.IO.File.ReadAllBytes(SavePathPhoto + name);
                // LoadImage sizes the texture from the image data, so the stored width and height
                // only size it before loading.
                Texture2D tex = new Texture2D(PlayerPrefs.GetInt(_url + "w"), PlayerPrefs.GetInt(_url + "h"), TextureFormat.RGBAHalf, false);
                tex.LoadImage(_data);
                _img.texture = tex;
                if (_endCall != null)
                {
                    _endCall();
                }
            }
            // Set after both the downloaded and the cached paths, but not after a failed download,
            // which exits earlier.
            PlayerPrefs.SetInt("ShowAds", 1);
        }

        /// <summary>
        /// Queries this one package by name instead of listing every installed package the way
        /// AdController's static version does.
        /// </summary>
        public bool CheckAppExistInAndroid(string packageName)
        {
            try
            {
                using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
                    AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

                    packageName = packageName.Trim(); // portability: android don't want spaces arround the package name
                    int GET_ACTIVITIES = 0; // see Android docs for this flag

                    // The following line throws an exception if the package is not installed:
                    AndroidJavaObject pkgInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_ACTIVITIES);
                    return (pkgInfo != null);
                }
            }
            catch (AndroidJavaException e) // expected if the package is not installed
            {
                Debug.LogWarning("Package NOT found: '" + packageName + "' - Exception: " + e.Message);
                return false;
            }
        }
    }
}
