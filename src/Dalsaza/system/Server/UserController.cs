/*
 * Signs the device in as a guest on first launch. Init starts the request only when GameCenter
 * holds no stored token, and a successful reply stores the access token through GameCenter.key,
 * which also saves it to PlayerPrefs.
 */
using System.Collections;
using Dalsaza.system.Server;
using Dalsaza.Tool.Request;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
namespace Dalsaza.system.Server
{
    public class UserController : MonoBehaviour
    {



        #region URL
        public const string url_Guest = "auth/login/guest";
        #endregion


        #region UI
        [Header("-> UI")]
        public GameObject registerPanel;

        public Button bazarR_btn;
        public Button myketR_btn;
        #endregion

        public void Init()
        {
            if(GameCenter.IsRegister == false){
                StartCoroutine(Guest());
            }
        }
        

        /// <summary>
        /// Sends the device's unique identifier and the game id with an empty token, since no key
        /// exists yet. GameCenter.loading stays true for the whole request.
        /// </summary>
        IEnumerator Guest(){
            GameCenter.loading = true;
            var config = new GameCenter.ConfigUSer();
            config.device_id = SystemInfo.deviceUniqueIdentifier;
            config.game_id = SpecialData.GameID;
            Post post = new Post();
            yield return post.Send(GameCenter.url_Main + url_Guest,Newtonsoft.Json.JsonConvert.SerializeObject(config),"");
            // A failed, timed-out or empty answer is no sign-in: no key, and loading ends.
            GameCenter.Root root = null;
            try { root = JsonConvert.DeserializeObject<GameCenter.Root> (post.result); } catch (JsonException) { }
            print(root?.status);
            if(root != null && root.status == "successful"){
                GameCenter.key = root.data.access_token;
            }
            GameCenter.loading = false;
        }
    }
}
