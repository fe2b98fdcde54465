/*
 * Runs a prize wheel made of ItemSpiner slices, each of which keeps a PlayerPrefs flag for whether
 * its prize was taken. Init restores the saved State, wires the buttons and hands Ready to the
 * timer. CallSpin spins for free or shows a video, and Spin then draws an unclaimed slice weighted
 * by Chance, claims it and sets a stop angle. LateUpdate turns the rotor toward that angle on
 * unscaled time, and GiveReward pays out and moves the state from Free to SeeAds, then to Wait
 * once every slice is claimed. Ready puts the wheel back to Free and clears all claims.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using Dalsaza.system.Currency;
using Dalsaza.Client.Sound;
using Dalsaza.Helper.Singleton;
using TMPro;
using UnityEngine.Events;
namespace Dalsaza.system.Spiner
{
    public class ItemSpiner : MonoBehaviour
    {
        public Image compeleted_img;
        public Image icon_img;
        public RTLTextMeshPro txt_shower;
        public Spiner.package package;
        public float DefaultPos = 0;

        /// <summary>
        /// The flag is stored under the GameObject's name, so items that share a name share one
        /// flag; a missing key reads as 0, which means not claimed.
        /// </summary>
        public bool claim
        {
            get
            {
                return PlayerPrefs.GetInt(name) == 1;
            }
            set
            {
                PlayerPrefs.SetInt(name, value ? 1 : 0);
            }
        }
        public void Show()
        {
            // Claimed slices show the completed image instead of the reward count.
            if (claim)
            {
                compeleted_img.gameObject.SetActive(true);
                txt_shower.gameObject.SetActive(false);
            }
            else
            {
                compeleted_img.gameObject.SetActive(false);
                txt_shower.gameObject.SetActive(true);
            }
            icon_img.sprite = package.reward.GetSprite;
            txt_shower.text = package.reward.count.ToString();
        }
        public void Claim()
        {
            claim = true;
        }
        public void ResetData()
        {
            claim = false;
        }

    }

    public class Spiner : MonoBehaviour
    {
        [System.Serializable]
        public class package
        {
            public string name;
            public CurrencyManager.CurrencyNeeded reward;
            /// <summary>
            /// Relative weight in Spin's draw among the unclaimed slices, not a percentage.
            /// </summary>
            public int Chance = 10;
        }
        public float time = 4;
        public GameObject root;
        [HideInInspector] public bool show = false;
        #region ShowState
        public enum State
        {
            Free,
            SeeAds,
            Wait
        }
        public State state = State.Free;
        #endregion

        [Header("-> UI")]
        public ItemSpiner[] showers;
        public ButtonController spin_btn;
        public ButtonController hide_btn;
        public RTLTextMeshPro spinBtn_txt;
        public RTLTextMeshPro timer_Reset_txt;
        public Animator aniArrow;
        public Animator aniLigth;
        public GameObject freeObj;
        public GameObject videoObj;

        [Header("-> Timer")]
        public Tool.Timer.Timer timer;


        #region Data
        [Header("-> Data")]
        public Transform roter;
        public AnimationCurve curveSpeed;
        public bool rolling = false;
        /// <summary>
        /// Spin sets this stop angle, and Roolling moves nowDegree from start to it over time
        /// seconds.
        /// </summary>
        float targetDegree;
        float nowDegree = 0;
        float start = 0;
        /// <summary>
        /// Unscaled seconds elapsed in the current spin.
        /// </summary>
        float cashTime;
        int length;
        float cashDegree;
        int index = 0;
        public AdsUnit video;
        #endregion
        #region Sfx
        [Header("-> Sfx")]
        public SpecialData.Sound.Sfx rolling_sfx;
        public SpecialData.Sound.Sfx give_Reward;
        #endregion
        private void Awake()
        {
            Hide();
            length = showers.Length;
            for (int i = 0; i < length; i++)
            {
                // Rotor angle that brings this slice back to 0 degrees: the slice's own z is
                // negated and wrapped into [0,360), so z 90 gives 270 and z 300 gives 60. The
                // extra +360 and the outer modulo stop C#'s % from returning a negative value.
                showers[i].DefaultPos = ((-showers[i].transform.localEulerAngles.z + 360) % 360 + 360) % 360;
            }
        }
        private void Start()
        {
            UpdateItem();
            // Spin is handed to the video unit here; CallSpin's SeeAds branch only calls ShowVideo
            // and does not spin by itself.
            video.Init("", Spin);
        }
        public void UpdateItem()
        {
            length = showers.Length;
            for (int i = 0; i < length; i++)
            {
                showers[i].Show();
            }
        }
        public void Init()
        {
            // The state is saved as an int per wheel name; with nothing saved it reads 0, which is
            // Free.
            state = (State)PlayerPrefs.GetInt("SpinState" + name, 0);
            spin_btn.onClick = CallSpin;
            hide_btn.onClick = Hide;
            SetInformation();
            timer.Init(Ready);
            // A saved Free state also clears every slice's claim, because it goes through Ready.
            if (state == State.Free)
            {
                Ready(0);
            }
        }

        void LateUpdate()
        {
            Roolling();
            // --->>> همسان سازی تایمر و وضیعت جایزه 
            if (state == State.Free)
            {
                timer_Reset_txt.text = "آماده";
            }
            else
            {
                timer_Reset_txt.text = timer.TimeRemindStr;
            }
        }

        public void Show()
        {
            root.SetActive(true);
            aniLigth.SetBool("Show", false);
            show = true;

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Spiner:Show");
            // timeScale 0 pauses scaled time while the wheel is open; Roolling uses
            // unscaledDeltaTime, so the wheel still turns, and Hide sets timeScale back to 1.
            Time.timeScale = 0;
        }

        public void Hide()
        {
            show = false;
            root.SetActive(false);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Spiner:Hide");
            Time.timeScale = 1;
        }

        public void CallSpin()
        {
            // Wait has no case, so a fully claimed wheel ignores the button until Ready runs.
            if (rolling == true) { return; }
            switch (state)
            {
                case State.Free:
                    Spin();
                    timer.Save();
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Spiner:Spin:Free");

                    break;
                case State.SeeAds:
                    video.ShowVideo();
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Spiner:Spin:Video");
                    break;
            }
        }
        [ContextMenu("test Roll")]
        public void Spin()
        {
            // --->>> غیر تعامل پذیر
            spin_btn.btn.interactable = false;
            print("Spin");
            // --->>>  ما با یک حالت چرخش مواجه هستیم 
            rolling = true;
            // --->>> یک قطعه را در نظر می گیریم تا به عنوان جایزه نهایی مشخص کنیم
            int chance = 0;
            // Only unclaimed slices enter the draw, and the list must not be empty; this holds
            // because Nextstate moves to Wait once every slice is claimed, and CallSpin ignores
            // Wait.
            List<ItemSpiner> nowList = new List<ItemSpiner>();
            for (int i = 0; i < length; i++)
            {
                if (!showers[i].claim)
                {
                    nowList.Add(showers[i]);
                    chance += showers[i].package.Chance;
                }
            }
            // Weighted pick: with unclaimed weights 10, 20 and 30 the sum is 60 and the roll is
            // 0..59. For a roll of 25 the loop leaves 15 after the first slice and -5 after the
            // second, so index is 1; rolls 0..9 pick the first slice and 10..29 the second.
            chance = Random.Range(0, chance);
            index = 0;
            for (int i = 0; i < nowList.Count && chance >= 0; i++)
            {
                index = i;
                chance -= nowList[i].package.Chance;
            }
            roter.eulerAngles = new Vector3(0, 0, nowDegree);
            // The slice is claimed before the spin starts, so its saved flag is set even if the
            // wheel is closed mid-spin.
            nowList[index].Claim();
            this.reward = nowList[index];
            // --->>> مشخصه نمودن مکان برگشت به جای قبل و درجه حرکت
            targetDegree = nowList[index].DefaultPos + (((Random.Range(0, 10) > 5) ? Random.Range(-20, 0) : Random.Range(0, 20)));
            print("----------->" + nowList[index].DefaultPos + "----------->" + targetDegree + "___ " + nowList[index].name);

            // Adds 7 to 9 full turns: DefaultPos 270 with an offset of -5 gives 265, and 8 turns
            // make 3145.
            targetDegree += 360 * Random.Range(7, 10);
            // Wrapping the previous end angle into one turn stops start and the target from
            // growing from spin to spin; the rotor was set to the same angle just above, so it
            // does not jump.
            nowDegree = start = nowDegree % 360;
            cashTime = 0;
            // With start in [0,360), the arrow fires on the first frame above 23 degrees and the
            // sound on the first frame above 45, then each fires again every 45 degrees.
            cashDegree = -22;
            cashDegreeSfx = 0;
            aniLigth.SetBool("Show", true);
        }
        void SetInformation()
        {
            switch (state)
            {
                case State.Free:
                    spin_btn.btn.interactable = true;
                    spinBtn_txt.text = "رایگان";
                    freeObj.SetActive(true);
                    videoObj.SetActive(false);
                    spin_btn.gameObject.SetActive(true);
                    break;
                case State.SeeAds:
                    spin_btn.btn.interactable = true;
                    spinBtn_txt.text = "ویدیو";
                    freeObj.SetActive(false);
                    videoObj.SetActive(true);
                    spin_btn.gameObject.SetActive(true);
                    break;
                case State.Wait:
                    spin_btn.btn.interactable = true;
                    spinBtn_txt.text = "تکمیل";
                    spin_btn.gameObject.SetActive(false);
                    freeObj.SetActive(true);
                    videoObj.SetActive(false);
                    break;
            }
        }

        void Nextstate()
        {
            switch (state)
            {

                case State.Free:
                    state = State.SeeAds;
                    break;
                case State.SeeAds:
                    // SeeAds stays in place while any slice is unclaimed; Wait has no case here,
                    // so it is kept as is.
                    int count = 0;
                    for (int i = 0; i < length; i++)
                    {
                        if (!showers[i].claim)
                        { count++; }
                    }
                    if (count == 0)
                    {
                        state = State.Wait;
                    }
                    else
                    {
                        state = State.SeeAds;
                    }
                    break;
            }
            PlayerPrefs.SetInt("SpinState" + name, (int)state);
            SetInformation();
        }
        /// <summary>
        /// _value is ignored; the state is reset to Free and saved, and every slice's claim is
        /// cleared so the wheel is full again.
        /// </summary>
        public void Ready(int _value)
        {
            state = State.Free;
            PlayerPrefs.SetInt("SpinState" + name, (int)state);
            SetInformation();
            for (int i = 0; i < length; i++)
            {
                showers[i].ResetData();
            }
            UpdateItem();
        }
        void Roolling()
        {
            if (rolling)
            {
                cashTime += Time.unscaledDeltaTime;
                // Mathf.Lerp clamps its factor to 0..1, so curveSpeed sets the easing, and the
                // rotor lands on targetDegree only if the curve reaches 1 at 1. With time 4, two
                // seconds in evaluates the curve at 0.5.
                nowDegree = Mathf.Lerp(start, targetDegree, curveSpeed.Evaluate(cashTime / time));


                if ((nowDegree - cashDegreeSfx) > 45)
                {
                    cashDegreeSfx = nowDegree;
                    SoundController.Instance.Play(rolling_sfx);
                }


                roter.eulerAngles = new Vector3(0, 0, nowDegree);
                if (nowDegree - cashDegree > 45)
                {
                    cashDegree = nowDegree;
                    aniArrow.ResetTrigger("Show");
                    aniArrow.SetTrigger("Show");
                }

                // The spin stops on the first frame where cashTime reaches time, and the slice
                // Spin chose is then paid out.
                if (cashTime >= time)
                {
                    rolling = false;
                    GiveReward();
                }
            }
        }

        float cashDegreeSfx = 0;
        public ItemSpiner reward;
        void GiveReward()
        {
            aniLigth.SetBool("Show", false);
            // Currency is added at the slice icon's position; Nextstate then saves the next state,
            // and UpdateItem redraws the completed marks.
            CurrencyManager.Instance.AddCurrency((reward.package.reward), reward.icon_img.transform.position, "Reward", "Spine");
            Nextstate();
            UpdateItem();
            SoundController.Instance.Play(give_Reward);
        }





    }
}
