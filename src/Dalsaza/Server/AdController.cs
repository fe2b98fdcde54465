/*
 * Shows a full-screen banner for a random ad from the inspector-filled nowAds list whose package
 * is not installed on the Android device. ADShowing picks the entry and passes its landscape or
 * portrait image link to DownloadSprite. The callback given to DownloadSprite opens panel_pnl and
 * starts loadingQuit, which keeps the close button locked for delayClose seconds. ClickAds and
 * QuitAds both hide the panel and read nowAds[index], so they depend on ADShowing having set a
 * valid index first.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Dalsaza.Server;

namespace Dalsaza.Server
{
    /// <summary>
    /// Banner controller with the same flow as BannerAdsDalsaza. Here showAd only waits, and
    /// download only derives a name.
    /// </summary>
    public class AdController : MonoBehaviour
    {
        #region DataAds
        /// <summary>
        /// One ad entry: Package is matched against installed apps, LinkDownload is opened on
        /// click, and the type field chooses LinkPhoto or LinkPhotoPortrait.
        /// </summary>
        [Serializable]
        public class Ad
        {
            public string Name;
            public string Package;
            public string LinkDownload;
            public string LinkPhoto;
            public string LinkPhotoPortrait;
            public string Category;
            public int View;
            public int Click;
        }
        #endregion
        #region Type
        public enum Category
        {
            Category_3_6,
            Category_3_n
        }

        /// <summary>
        /// Chooses which image link ADShowing downloads: LandScape uses LinkPhoto and Portrait uses
        /// LinkPhotoPortrait.
        /// </summary>
        public enum TypeDevice
        {
            LandScape,
            Portrait
        }
        #endregion

        #region Public
        [Header("->Config")]
        public bool testEditor = false;
        public Category category;
        public TypeDevice type;

        [Header("->Panel")]
        public GameObject panel_pnl;
        public RawImage baner_img;
        public Image loading_img;
        public Button click_btn;
        public Button quit_btn;

        public float delayClose = 2;
        public List<Ad> nowAds = new List<Ad>();
        #endregion

        #region Private
        private bool click = false;
        /// <summary>
        /// Position in nowAds of the ad being shown; it is -1 until ADShowing finds an uninstalled
        /// entry, and ClickAds indexes nowAds with it.
        /// </summary>
        private int index = -1;
        private string nameAds = string.Empty;
        private string SavePathPhoto = string.Empty;
        #endregion

        #region Processe
        #region ButtonCallBack
        private void Start()
        {
            // RemoveAllListeners clears only listeners added from code, so handlers wired in the
            // inspector still run alongside ClickAds and QuitAds.
            click_btn.onClick.RemoveAllListeners();
            click_btn.onClick.AddListener(ClickAds);
            quit_btn.onClick.RemoveAllListeners();
            quit_btn.onClick.AddListener(QuitAds);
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
        #endregion
        /// <summary>
        /// Same random pick as BannerAdsDalsaza: installed entries are dropped from nowAds, and
        /// index -1 means nothing to show.
        /// </summary>
        private void ADShowing()
        {
            index = -1;
            // Integer Random.Range excludes its maximum, so i is always a valid index while the
            // list is nonempty. Each installed entry found is removed for good and i is redrawn
            // from the shorter list: with 3 entries and entry 1 installed, the list drops to 2 and
            // i comes from 0..1. If the list empties, the loop ends with index still -1.
            int i = UnityEngine.Random.Range(0, nowAds.Count);
            while (nowAds.Count > 0 && index == -1)
            {
                if (CheckAppExistInAndroid(nowAds[i].Package))
                {
                    nowAds.RemoveAt(i);
                }
                else
                {
                    index = i;
                }
                i = UnityEngine.Random.Range(0, nowAds.Count);
            }

            if (index == -1)
            {
                return;
            }

            nameAds = nowAds[index].Name;

            // The panel opens only from the download callback, so when DownloadSprite returns
            // early for lack of network nothing is shown.
            if (type == TypeDevice.LandScape)
                DownloadSprite(nowAds[index].LinkPhoto, () =>
                 {
                     panel_pnl.SetActive(true);
                     quit_btn.interactable = false;
                     StartCoroutine(loadingQuit());
                 });
            else
                DownloadSprite(nowAds[index].LinkPhotoPortrait, () =>
               {
                   panel_pnl.SetActive(true);
                   quit_btn.interactable = false;
                   StartCoroutine(loadingQuit());
               });
        }

        IEnumerator showAd()
        {
            yield return new WaitForSeconds(2);
        }

        IEnumerator loadingQuit()
        {
            // realtimeSinceStartup keeps advancing while Time.timeScale is 0, so the countdown
            // runs even when the game is paused.
            float startTime = Time.realtimeSinceStartup;

            while (Time.realtimeSinceStartup - startTime < delayClose)
            {
                // The fill grows linearly from 0 to 1, so with delayClose 2 it is 0.5 one second
                // in. With delayClose 0 or below the loop never runs, there is no division, and
                // the fill jumps straight to 1.
                loading_img.fillAmount = (Time.realtimeSinceStartup - startTime) / delayClose;
                yield return null;
            }
            loading_img.fillAmount = 1;
            quit_btn.interactable = true;
        }
        IEnumerator SendDatil(int _view, int _click, int _install)
        {
            yield return new WaitForEndOfFrame();
        }
        #region ButtonCallBack
        public void QuitAds()
        {
            click = false;
            panel_pnl.SetActive(false);
            StartCoroutine(SendDatil(1, 0, 0));
        }

        public void ClickAds()
        {
            click = true;
            panel_pnl.SetActive(false);
            StartCoroutine(SendDatil(1, 1, 0));
            // The package and name are written to PlayerPrefs under "AddClick" and
            // "AddClick_Name", so they outlive this session.
            Application.OpenURL(nowAds[index].LinkDownload);
            PlayerPrefs.SetString("AddClick", nowAds[index].Package);
            PlayerPrefs.SetString("AddClick_Name", nowAds[index].Name);
        }
        #endregion
        public void InitPath()
        {
            SavePathPhoto = Application.persistentDataPath;
        }
        /// <summary>
        /// SavePathPhoto is filled on first use, and when offline the method returns without
        /// calling _endCall.
        /// </summary>
        public void DownloadSprite(string _url, Action _endCall)
        {
            if (SavePathPhoto == string.Empty)
            {
                InitPath();
            }

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("No Intenet");
                return;
            }
            StartCoroutine(download(_url, _endCall));
        }
        IEnumerator download(string _url, Action _endCall)
        {
            yield return new WaitForSeconds(1);


            string name = string.Empty;

            int nameStart = -1;

            // Scans backward and stops at the last '/' or '"' in the URL, so nameStart marks where
            // the final segment begins.
            for (int i = _url.Length - 1; i >= 0 && nameStart == -1; i--)
            {
                if (_url[i] == '/' || _url[i] == '"')
                {
                    nameStart = i;
                }
            }

            // If neither character occurs, nameStart stays -1 and this loop would start at an
            // invalid index.
            for (int i = nameStart; i < _url.Length; i++)
            {
                // The collected name includes the separator itself: for "a/b/c.png", nameStart is
                // 3 and name becomes "/c.png".
                name += _url[i];
            }
        }
        #endregion

        #region Scripts
        /// <summary>
        /// Gets the current activity's PackageManager, lists every installed package and walks that
        /// list, returning true at the first packageName that compares equal to package, and false
        /// after the last.
        /// </summary>
        public static bool CheckAppExistInAndroid(string package)
        {
            AndroidJavaObject packageManager = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
            .GetStatic<AndroidJavaObject>("currentActivity")
            .Call<AndroidJavaObject>("getPackageManager");

            AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);

            int num = appList.Call<int>("size");
            for (int i = 0; i < num; i++)
            {
                AndroidJavaObject appInfo = appList.Call<AndroidJavaObject>("get", i);
                if (appInfo.Get<string>("packageName").CompareTo(package) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
