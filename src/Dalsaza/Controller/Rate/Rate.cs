using System;
using UnityEngine;
using UnityEngine.Events;

namespace Dalsaza.Controller.Rate
{
    public class Rate : PageStructure
    {

        [Header("-> UI")]
        public ButtonController accept_btn;
        public ButtonController cancel_btn;
        public ButtonController close_btn;

        [Header("-> Data")]
        public int countShow = 5;


        /// <summary>
        /// Number of Show calls so far, kept in PlayerPrefs across sessions and never reset.
        /// </summary>
        private int now { get { return PlayerPrefs.GetInt("nowRate", 0); } set { PlayerPrefs.SetInt("nowRate", value); } }
        /// <summary>
        /// Once set, Show does nothing, so the prompt never appears again.
        /// </summary>
        private bool isRate { get { return PlayerPrefs.GetInt("Rate", 0) == 1 ? true : false; } set { PlayerPrefs.SetInt("Rate", value == true ? 1 : 0); } }
        void Awake()
        {
            // accept_btn and cancel_btn must be assigned. close_btn is optional.
            accept_btn.onClick = RateUs;

            cancel_btn.onClick = Hide;
            if (close_btn != null)
                close_btn.onClick = Hide;

            GameManager.rate = this;
        }

        public override void Show()
        {
            if (isRate)
                return;

            // Counts every call, so the page first appears on call countShow and on every later
            // call until the player accepts.
            now++;
            if (now >= countShow)
                base.Show();


        }

        [ContextMenu("Test Show")]
        void Test()
        {
            Show();
        }

        public void RateUs()
        {

            string _link = "";
            // Opens the store's comment page for this app's package id through an ACTION_VIEW
            // intent.
            _link = "myket://comment?id=" + Application.identifier;



            try
            {
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
                intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", _link));

                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

                currentActivity.Call("startActivity", intentObject);
            }
            catch
            {
                print("bazaar or myket nasb nist!");
            }
            // Set even when the intent throws, so the prompt stops appearing whether or not the
            // store opened.
            isRate = true;

            Hide();
        }

        public void Hide()
        {
            base.Hide();
        }
    }
}
