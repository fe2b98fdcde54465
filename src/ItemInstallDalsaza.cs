/*
 * Shows one row of the promoted games list; the installer popup's Show feeds it a game. It
 * downloads and caches the game's icon, then picks one of three panels from the device state.
 * Install shows when the package is missing, Claim when it is installed but not yet claimed, and
 * Play once it is claimed. Install opens a store page, while Claim records the claim in
 * PlayerPrefs and asks GiftDalsazaInstallApp to grant the reward. Regaining app focus re-runs
 * Show, so a finished install switches the row to Claim.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Dalsaza.system.Currency;
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemInstallDalsaza : MonoBehaviour, ObjectPoolInterface
{
    public GiftDalsazaInstallApp.Game game;
    public RawImage icon_img;
    public RTLTextMeshPro name_txt;

    [Header("-> Install")]
    public GameObject instal_Obj;
    public Button download_btn;
    public CurrencyGroupShower_Item rewardInstall;


    [Header("-> Claim")]
    public GameObject claim_Obj;
    public Button claim_btn;
    public CurrencyGroupShower_Item rewardClaim;

    [Header("-> Play")]
    public GameObject play_Obj;
    public Button play_btn;

    private string SavePathPhoto = string.Empty;
    private bool iconLoaded = false;

    public void Start()
    {
        // Listeners are cleared before adding, so each button runs a single handler.
        download_btn.onClick.RemoveAllListeners();
        download_btn.onClick.AddListener(Install);
        claim_btn.onClick.RemoveAllListeners();
        claim_btn.onClick.AddListener(Claim);
        play_btn.onClick.RemoveAllListeners();
        play_btn.onClick.AddListener(Play);
    }

    public bool GetState() { return gameObject.activeSelf; }

    public void Hide() { gameObject.SetActive(false); }

    public void OnApplicationFocus(bool focus)
    {
        // Re-checks the stored game when the player returns to the app, for example after
        // installing from the store.
        if (focus)
        {
            Show(game);
        }
    }

    internal void Show(GiftDalsazaInstallApp.Game _game)
    {
        // The running app's own package is never activated, so it is left out of its own list.
        if (_game.Package != Application.identifier)
            gameObject.SetActive(true);

        // iconLoaded is set only by a successful download or cache read, so a failed attempt is
        // retried on the next Show.
        if (!iconLoaded)
            DownloadSprite(_game.Icon, icon_img, () =>
            {
                this.iconLoaded = true;
            });

        this.game = _game;
        name_txt.text = game.GameName;
        rewardInstall.Show(GiftDalsazaInstallApp.Instance.reward);
        rewardClaim.Show(GiftDalsazaInstallApp.Instance.reward);


        if (CheckAppExistInAndroid(_game.Package))
        {
            // The _Claimed key is the only record of a claim read here, so an installed app that
            // has already been claimed shows Play instead of Claim.
            if (PlayerPrefs.GetInt(_game.Package + "_Claimed") == 1)
            {
                play_Obj.SetActive(true);
                instal_Obj.SetActive(false);
                claim_Obj.SetActive(false);
            }
            else
            {
                claim_Obj.SetActive(true);
                instal_Obj.SetActive(false);
                play_Obj.SetActive(false);
            }
        }
        else
        {
            instal_Obj.SetActive(true);
            claim_Obj.SetActive(false);
            play_Obj.SetActive(false);
        }
    }

    public void Claim()
    {
        // Marks the package as claimed before granting, so any later Show keeps this row on Play
        // and Claim is not offered again.
        PlayerPrefs.SetInt(game.Package + "_Claim", 0);
        PlayerPrefs.SetInt(game.Package + "_Claimed", 1);
        play_Obj.SetActive(true);
        instal_Obj.SetActive(false);
        claim_Obj.SetActive(false);
        GiftDalsazaInstallApp.Instance.AddReward(game.Package, transform.position);
    }

    public void Install()
    {
        Application.OpenURL("https://myket.ir/app/" + game.Package);
        // Only opens the store; the reward waits until Show finds the package on the device and
        // the player taps Claim.
        PlayerPrefs.SetInt(game.Package + "_Claim", 1);
    }

    public void Play()
    {
        OpenApp(game.Package);
    }

    public void InitPath()
    {
        SavePathPhoto = Application.persistentDataPath + "/";
    }

    public void DownloadSprite(string _url, RawImage _img, System.Action _endCall)
    {
        if (SavePathPhoto == string.Empty)
        {
            InitPath();
        }
        // With no network the callback is not called, so the icon stays unloaded and a later Show
        // tries again.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("No Intenet");
            return;
        }
        StartCoroutine(download(_url, _img, _endCall));
    }

    IEnumerator download(string _url, RawImage _img, System.Action _endCall)
    {
        // The cache file is named after the second-to-last URL segment: for a/b/abc/icon.png the
        // name is abc. A URL with no slash throws here.
        var cuter = _url.Substring(0, _url.LastIndexOf('/'));
        var name = cuter.Substring(cuter.LastIndexOf('/') + 1);
        print("----> " + name);

        if (!File.Exists(SavePathPhoto + name))
        {
            WWW www = new WWW(_url);
            yield return www;
            // A failed download is not cached and does not count as loaded, so the next Show
            // fetches the icon again.
            if (!string.IsNullOrEmpty(www.error))
            {
                www.Dispose();
                yield break;
            }
            Texture2D texture = www.texture;
            _img.texture = texture;
            File.WriteAllBytes(SavePathPhoto + name, texture.EncodeToPNG());

            // The texture size is kept under keys built from the URL, and those keys are read back
            // when the cached file is loaded.
            PlayerPrefs.SetInt(_url, 1);
            PlayerPrefs.SetInt(_url + "w", texture.width);
            PlayerPrefs.SetInt(_url + "h", texture.height);

            if (_endCall != null)
                _endCall();
            www.Dispose();
        }
        else
        {
            byte[] bytes = File.ReadAllBytes(SavePathPhoto + name);
            // LoadImage resizes the texture to the PNG's own size, so the stored width and height
            // only set its starting size.
            Texture2D texture = new Texture2D(PlayerPrefs.GetInt(_url + "w"), PlayerPrefs.GetInt(_url + "h"), TextureFormat.ARGB32, false);
            texture.LoadImage(bytes);
            _img.texture = texture;
            if (_endCall != null)
                _endCall();
        }
    }

    public bool CheckAppExistInAndroid(string packageName)
    {
        // بررسی نصب بودن برنامه براساس پکیج
        try
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

                // پاک‌سازی نام پکیج (حذف فاصله‌های اضافی)
                packageName = packageName.Trim();

                // بدست آوردن اطلاعات پکیج
                int flags = 0; // هیچ فلگ خاصی نیاز نیست
                // getPackageInfo throws for a package that is not installed; that reaches the
                // catch as AndroidJavaException and gives false.
                AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, flags);

                return packageInfo != null;
            }
        }
        catch (AndroidJavaException ex)
        {
            Debug.LogWarning("Package NOT found: '" + packageName + "' - Exception: " + ex.Message);
            return false;
        }
    }

    public void OpenApp(string packageName)
    {
        // اجرای برنامه مورد نظر از داخل برنامه بازی
        try
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

            // getLaunchIntentForPackage returns null when the package has no launchable activity,
            // and the store page is opened instead. Any exception is only logged.
            AndroidJavaObject launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);

            if (launchIntent != null)
            {
                currentActivity.Call("startActivity", launchIntent);
            }
            else
            {
                Debug.Log("برنامه مورد نظر پیدا نشد.");
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + packageName);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("خطا در اجرای برنامه: " + e.Message);
        }
    }
}
