/*
 * Stores the game's currency definitions as an asset and keeps each currency's running total in
 * PlayerPrefs, split into a mantissa string and an exponent string under keys built from the
 * currency name. Each change made through UseCurrency or AddCurrency notifies the registered
 * display callbacks and then saves at once. A currency also tracks the transforms of its on-screen
 * displays, so reward animations can fly towards the latest one.
 */
using static Dalsaza.SpecialData;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Dalsaza.system.Currency
{
    [CreateAssetMenu(menuName = "Dalsaza/Currency/Data", fileName = "CurrencyData")]
    public class CurrencyData : ScriptableObject
    {
        public Currency[] currencies;

        [Serializable]
        public class Currency
        {
            public string name;
            public Sprite icon;
            /// <summary>
            /// Starting amount, used only when no saved value exists for this name.
            /// </summary>
            [SerializeField] private BreakInfinity.BigDouble firstCount;
            [SerializeField] public BreakInfinity.BigDouble nowCount;
            [SerializeField] private UnityEvent noCurrency;
            private Action<BreakInfinity.BigDouble> changeValueEvents;
            public string msg;
            private List<Transform> showers = new List<Transform>();
            private Transform last;

            public void ShowBuy()
            {
            }

            public bool ChekCount(BreakInfinity.BigDouble _count, bool _callNoCureency = true)
            {
                if (nowCount.CompareTo(_count) >= 0)
                {
                    return true;
                }
                else
                {
                    ShowBuy();
                    return false;
                }
            }

            public BreakInfinity.BigDouble GetValue()
            {
                return nowCount;
            }

            public int GetValueInt()
            {
                // Rebuilds a plain number as 10 to the exponent times the mantissa; for mantissa
                // 2.5 and exponent 3 that is 1000 * 2.5 = 2500.
                return (int)(Mathf.Pow(10, (int)nowCount.Exponent) * nowCount.Mantissa);
            }

            public void Init()
            {
                // No saved mantissa means a first run for this name, so the starting amount is
                // taken and written out straight away.
                if (PlayerPrefs.GetString("currencyMantissa_" + name) == string.Empty)
                {
                    nowCount = firstCount;
                    Save();
                }
                else
                {
                    // Parsing uses the invariant culture, the same as ToString in Save, so a save is
                    // read back whatever the device's language or region.
                    double bas = double.Parse(PlayerPrefs.GetString("currencyMantissa_" + name), System.Globalization.CultureInfo.InvariantCulture);
                    long power = long.Parse(PlayerPrefs.GetString("currencyExponen_" + name));
                    nowCount = new BreakInfinity.BigDouble(bas, power);
                }
            }

            public void Save()
            {
                PlayerPrefs.SetString("currencyMantissa_" + name, nowCount.Mantissa.ToString(System.Globalization.CultureInfo.InvariantCulture));
                PlayerPrefs.SetString("currencyExponen_" + name, nowCount.Exponent.ToString());
            }

            /// <summary>
            /// There is no balance check here, so callers must test ChekCount first or the total
            /// can drop below zero.
            /// </summary>
            public void UseCurrency(BreakInfinity.BigDouble _count, string _category, string _item)
            {
                nowCount -= _count;
                SetAllCount();
            }

            public void AddCurrency(BreakInfinity.BigDouble _count, string _category, string _item)
            {
                nowCount += _count;
                SetAllCount();
            }

            public BreakInfinity.BigDouble CountCurrency()
            {
                return nowCount;
            }

            /// <summary>
            /// Listeners see the new value before it is saved; every Use and Add ends here, so
            /// totals persist on each change.
            /// </summary>
            private void SetAllCount()
            {
                if (changeValueEvents != null)
                {
                    changeValueEvents(nowCount);
                }
                Save();
            }

            public void AddShower(Action<BreakInfinity.BigDouble> _event, Transform _shower)
            {
                showers.Add(_shower);
                changeValueEvents += _event;
                // Whenever a shower is added to an empty list it is remembered in last, so
                // LastShower still has a target after every shower is removed.
                if (showers.Count == 1)
                {
                    last = _shower;
                }
            }

            public void RemoveShower(Action<BreakInfinity.BigDouble> _event, Transform _shower)
            {
                showers.Remove(_shower);
                changeValueEvents -= _event;
            }

            /// <summary>
            /// Gives the most recently added shower that is still registered, else the one kept in
            /// last; after adding A, adding B and removing both, it returns A.
            /// </summary>
            public Transform LastShower
            {
                get
                {
                    if (showers.Count == 0)
                    {
                        return last;
                    }
                    return showers[showers.Count - 1];
                }
            }
        }
    }
}
