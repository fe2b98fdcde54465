/*
 * Displays one currency's total as text and, when the total changes, counts the shown number
 * towards the new value over about time seconds instead of jumping. It registers UpdateValue with
 * CurrencyManager while enabled and unregisters it when disabled.
 */
using RTLTMPro;
using UnityEngine;

namespace Dalsaza.system.Currency
{
    public class CurrencyShowerController : MonoBehaviour
    {
        private BreakInfinity.BigDouble nowCount = 0;
        bool set = false;
        private BreakInfinity.BigDouble targetCount;
        private BreakInfinity.BigDouble speed;
        public float time = 2;
        public CurrencyManager.CurrencyName currency;
        public RTLTextMeshPro shower_Txt;

        private void OnEnable()
        {
            CurrencyManager.Instance.AddEvent(currency.type, UpdateValue, transform);
            Init(CurrencyManager.Instance.GetCurrency(currency).GetValue());
        }

        private void OnDisable()
        {
            CurrencyManager.Instance.RemoveEvent(currency.type, UpdateValue, transform);
        }

        public void Init(BreakInfinity.BigDouble _value)
        {
            nowCount = targetCount = _value;
            shower_Txt.text = nowCount.FormatCashInt();
        }

        private void UpdateValue(BreakInfinity.BigDouble _value)
        {
            // New totals under 5 are shown at once, with no counting.
            if (_value < 5)
            {
                Init(_value);
                return;
            }
            set = true;
            targetCount = _value;
            // The per-frame step uses this frame's delta time: now 100, target 300, time 2 and
            // 0.02 s give 200 / 2 * 0.02 = 2 per frame, about 100 frames or 2 seconds at a steady
            // 50 fps.
            speed = (Time.unscaledDeltaTime * ((targetCount - nowCount) / time));        
        }

        private void LateUpdate()
        {
            if (set)
            {
                if (BreakInfinity.BigDouble.Abs(targetCount - nowCount) < BreakInfinity.BigDouble.Abs(speed))
                {
                    set = false;
                    nowCount = targetCount;
                }
                else
                {
                    nowCount += speed;
                }
                shower_Txt.text = nowCount.FormatCashInt();
            }
        }
    }
}
