/*
 * Menu button that opens the wheel: Start wires the click to Spiner.Show and calls spiner.Init.
 * Each Update, while the wheel is hidden, it advances the wheel's timer and labels the button with
 * the wheel's state.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using UnityEngine.Events;

namespace Dalsaza.system.Spiner
{
    public class SpinerBtn : MonoBehaviour
    {
        // --->>> کلاس کنترل کننده دیالوگ و منو و تمام موارد مربوط به نمایشگر اسپینر
        public Button spiner_btn;
        public RTLTextMeshPro timer_txt;
        public Spiner spiner;
        public void Start()
        {
            spiner_btn.onClick.RemoveAllListeners();
            spiner_btn.onClick.AddListener(ShowSpiner);
            spiner.Init();
        }
        void Update()
        {
            UpdateTimer();
        }

        public void ShowSpiner()
        {
            spiner.Show();
        }

        void UpdateTimer()
        {
            // While the wheel is open, this method neither advances the timer nor updates the
            // label.
            if (spiner.show) { return; }
            spiner.timer.LateUpdate();
            switch (spiner.state)
            {
                case Spiner.State.Free:
                    timer_txt.text = "آماده";
                    break;
                case Spiner.State.SeeAds:
                    timer_txt.text = "ویدیو";
                    break;
                case Spiner.State.Wait:
                    timer_txt.text = "تکمیله";
                    break;
            }
        }
    }
}
