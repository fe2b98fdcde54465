/*
 * Loads a list of promoted games from a web API and shows them in a pooled popup list. Awake wires
 * the open and close buttons and keeps the open button hidden. Start runs LoadGame, which reveals
 * the button once a successful response arrives or the list is already filled. When the player
 * claims an install, an item calls AddReward, which grants the currency reward and then posts a
 * gift record to the server. ApiResponse wraps each reply with a success flag, a message and typed
 * data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Dalsaza.system.Currency;
using Dalsaza.Tool.ObjectPool;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class DalsazaData
{
    public const string mainUrl = "https://crosspromo.example";
    public const string getGameUrl = "/api/Game/Get";
    public const string postBannerUrl = "/api/BannerAds/AddInfo";
    public const string postGiftAdsUrl = "/api/GiftAds/AddInfo";
}

public class GiftDalsazaInstallApp : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; items reach AddReward and the shared reward value through it.
    /// </summary>
    public static GiftDalsazaInstallApp Instance;
    public Button uiBtn;
    public Button close_btn;
    public GameObject root;
    public CurrencyManager.CurrencyNeeded reward;

    [Header("-> Item")]
    public ObjectPool<ItemInstallDalsaza> poolItem;

    public List<Game> nowAds = new List<Game>();

    public void Awake()
    {
        // The popup starts closed, and its open button stays hidden until LoadGame has a list to
        // show.
        Hide();
        uiBtn.gameObject.SetActive(false);
        uiBtn.onClick.RemoveAllListeners();
        uiBtn.onClick.AddListener(Show);

        poolItem.Init();
        poolItem.HideAll();
        Instance = this;

        close_btn.onClick.RemoveAllListeners();
        close_btn.onClick.AddListener(Hide);
    }

    public void Start()
    {
        StartCoroutine(LoadGame());
    }

    public IEnumerator LoadGame()
    {
        // A list that is already filled, for example from the inspector, skips the request.
        if (nowAds.Count != 0)
        {
            ShowBtn();
            yield break;
        }

        UnityWebRequest request = UnityWebRequest.Get(DalsazaData.mainUrl + DalsazaData.getGameUrl);
        yield return request.SendWebRequest();

        // On a failed request the error is logged and the open button stays hidden.
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError(request.error);
        }
        else
        {
            print(request.downloadHandler.text);
            // Newtonsoft builds ApiResponse through its only constructor, matching the parameter
            // names to the JSON property names.
            var responce = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<Game[]>>(request.downloadHandler.text);
            if (responce.Success)
            {
                print(responce.Data);
                nowAds = new List<Game>();
                nowAds.AddRange(responce.Data);
                ShowBtn();
            }
        }
        request.Dispose();
    }

    internal void AddReward(string _package, Vector3 _pos)
    {
        // The currency is granted before the post, so a failed post does not take it back.
        CurrencyManager.Instance.AddCurrency(reward, _pos, "", "");
        StartCoroutine(SendDetail(_package, null));
    }

    public void ShowBtn()
    {
        uiBtn.gameObject.SetActive(true);
    }

    public void Show()
    {
        root.SetActive(true);
        // Every pooled item is hidden first, so a reopen leaves no rows from before. A game whose
        // package is this app's own stays hidden, because the item's Show only activates the
        // others.
        poolItem.HideAll();
        for (int i = 0; i < nowAds.Count; i++)
        {
            poolItem.EmptyObject.Show(nowAds[i]);
        }
    }

    public void Hide()
    {
        root.SetActive(false);
    }

    [System.Serializable]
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

    [System.Serializable]
    public class BannerSend
    {
        public string Package;
        public bool View;
        public bool Click;
        public bool Install;
    }


    [System.Serializable]
    public class GiftAds
    {
        public string Package;
        public string Shower;
    }

    /// <summary>
    /// Posts the claimed package and this app's identifier as JSON. The reply is read as
    /// ApiResponse&lt;BannerInfo&gt;, and only a successful reply runs _action; AddReward passes
    /// none.
    /// </summary>
    private IEnumerator SendDetail(string _pckage, UnityAction _action)
    {
        GiftAds data = new GiftAds()
        {
            Package = _pckage,
            Shower = Application.identifier
        };
        string jsonData = JsonUtility.ToJson(data);

        UnityWebRequest request = new UnityWebRequest(DalsazaData.mainUrl + DalsazaData.postGiftAdsUrl, "POST");
        byte[] bodyRaw = Encoding.UTF8.GetBytes(jsonData);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        // رفتن به سرور
        yield return request.SendWebRequest();

        // مدیریت پاسخ
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError(request.error);
        }
        else
        {
            print(request.downloadHandler.text);
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse<BannerInfo>>(request.downloadHandler.text);
            if (response.Success)
            {
                print(response.Data);
                if (_action != null)
                    _action();
                else
                    print("Null Action");
            }
            else
            {
                print("Error!");
            }
        }
        request.Dispose();
    }

    public class BannerInfo
    {
        public string GameName;
        public int View;
        public int Click;
        public int Install;
        public System.DateTime Time;
    }


    public class ApiResponse<T>
    {
        public bool Success { get; set; }
        public string Message { get; set; } = string.Empty;
        public T Data { get; set; }

        public ApiResponse(bool success, string message, T data)
        {
            Success = success;
            Message = message;
            Data = data;
        }
    }
}
