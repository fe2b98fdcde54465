/*
 * Holds the currency asset at runtime and gives the rest of the game one point to check, spend,
 * add and read currencies by name, by index or by enum type. The static Instance finds the scene
 * object on first use and runs its Awake, which loads every currency from PlayerPrefs and looks up
 * a RewardShower. CurrencyNeeded and CurrencyName are inspector-friendly handles that reach the
 * same static instance. The AddCurrency overloads that take a start position credit through the
 * flying reward animation instead of at once.
 */
using static Dalsaza.SpecialData;
using System;
using UnityEngine;

namespace Dalsaza.system.Currency
{
    public class CurrencyManager : MonoBehaviour
    {
        /// <summary>
        /// Set after the first Instance access, so the scene search runs only once; instance itself
        /// is also set by each Awake.
        /// </summary>
        private static bool init = false;
        private static CurrencyManager instance;

        [System.Serializable]
        public class CurrencyNeeded
        {
            public NameCurrency type;
            public BreakInfinity.BigDouble count;

            public bool Chek(bool _callNoEvent = true)
            {
                return instance.data.currencies[(int)type].ChekCount(count, _callNoEvent);
            }

            public bool Available
            {
                get { return instance.data.currencies[(int)type].ChekCount(count); }
            }

            /// <summary>
            /// Checks and spends in one step and reports whether the spend happened; when the
            /// player is short, Available has already run the currency's ShowBuy.
            /// </summary>
            public bool Use(string _category = "", string _item = "")
            {
                if (Available)
                {
                    instance.data.currencies[(int)type].UseCurrency(count, _category, _item);
                    return true;
                }
                return false;
            }

            public BreakInfinity.BigDouble nowValue
            {
                get { return instance.data.currencies[(int)type].nowCount; }
            }

            public Sprite GetSprite
            {
                get
                {
                    // The getters that test instance return null or Vector3.zero while no manager
                    // has been found, instead of throwing; nowValue and the spending members do no
                    // such test.
                    if (instance == null)
                    {
                        return null;
                    }
                    return instance.data.currencies[(int)type].icon;
                }
            }

            public Vector3 GetPosShower
            {
                get
                {
                    if (instance == null)
                    {
                        return Vector3.zero;
                    }
                    // Falls back to Vector3.zero when the currency has no shower to return.
                    if (instance.data.currencies[(int)type].LastShower != null)
                    {
                        return instance.data.currencies[(int)type].LastShower.transform.position;
                    }
                    return Vector3.zero;
                }
            }

            public Transform GetLastShower
            {
                get
                {
                    if (instance == null)
                    {
                        return null;
                    }
                    return instance.data.currencies[(int)type].LastShower;
                }
            }
        }

        [System.Serializable]
        public class CurrencyName
        {
            public NameCurrency type;
            public BreakInfinity.BigDouble nowValue
            {
                get { return instance.data.currencies[(int)type].nowCount; }
            }

            public Sprite GetSprite
            {
                get
                {
                    if (instance == null)
                    {
                        return null;
                    }
                    return instance.data.currencies[(int)type].icon;
                }
            }

            public Transform GetLastShower
            {
                get
                {
                    if (instance == null)
                    {
                        return null;
                    }
                    return instance.data.currencies[(int)type].LastShower;
                }
            }

            /// <summary>
            /// Writes the total directly, skipping the change callbacks and the PlayerPrefs save
            /// that AddCurrency and UseCurrency perform.
            /// </summary>
            public BreakInfinity.BigDouble @set
            {
                set { instance.data.currencies[(int)type].nowCount = value; }
            }
        }

        public CurrencyData data;
        /// <summary>
        /// Count of currencies cached in Awake; the lookups use it as the upper index bound, and
        /// the name searches use it as their loop limit.
        /// </summary>
        int length;
        /// <summary>
        /// setShower and shower hold the one RewardShower used for animated credits; a second
        /// shower is ignored until RemoveShower clears the first.
        /// </summary>
        bool setShower = false;
        RewardShower shower;
        /// <summary>
        /// Scratch holder for the target shower in the positional AddCurrency.
        /// </summary>
        Transform cashtr;

        public static CurrencyManager Instance
        {
            get
            {
                // Awake is public so that this getter can run it on an object Unity has not woken
                // yet, including an inactive one, which FindObjectOfType(true) also finds.
                if (!init)
                {
                    instance = FindObjectOfType<CurrencyManager>(true);
                    instance.Awake();
                    init = true;
                }
                return instance;
            }
        }

        public void Awake()
        {
            instance = this;
            length = data.currencies.Length;
            for (int i = 0; i < length; i++)
            {
                data.currencies[i].Init();
            }
            // Looks up a RewardShower, inactive ones included, only when none has registered
            // through Setshower.
            if (!setShower)
            {
                Setshower(FindObjectOfType<RewardShower>(true));
            }
        }

        void OnApplicationPause(bool focus)
        {

        }

        public void Setshower(RewardShower _shower)
        {
            if (!setShower && _shower != null)
            {
                shower = _shower;
                setShower = true;
            }
        }

        public void RemoveShower()
        {
            shower = null;
            setShower = false;
        }

        /// <summary>
        /// Linear search by currency name; returns false when no currency has that name.
        /// </summary>
        public bool ChekCount(string _name, int _count)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    return data.currencies[i].ChekCount(_count);
                }
            }
            return false;
        }

        public bool ChekCount(int _index, int _count)
        {
            // An index at or past length returns false instead of throwing.
            if (_index < length)
            {
                return data.currencies[_index].ChekCount(_count);
            }
            return false;
        }

        public bool ChekCount(int _index, int _count, bool _showNoCurrency)
        {
            if (_index < length)
            {
                return data.currencies[_index].ChekCount(_count, _showNoCurrency);
            }
            return false;
        }

        public bool ChekCount(CurrencyNeeded _needed, bool _callNoCurrency = true)
        {
            if ((int)_needed.type < length)
            {
                return data.currencies[(int)_needed.type].ChekCount(_needed.count, _callNoCurrency);
            }
            return false;
        }

        /// <summary>
        /// Checks the entries from last to first and stops at the first shortfall; an empty array
        /// counts as affordable.
        /// </summary>
        public bool ChekCount(CurrencyNeeded[] _needed)
        {
            for (int i = (_needed.Length - 1); i >= 0; i--)
            {
                if (!ChekCount(_needed[i], false))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Spends from the first currency with this name; an unknown name changes nothing and logs
        /// nothing.
        /// </summary>
        public void UseCurrency(string _name, BreakInfinity.BigDouble _count, string _category, string _item)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    data.currencies[i].UseCurrency(_count, _category, _item);
                    return;
                }
            }
        }

        public void UseCurrency(CurrencyNeeded _neded, string _category, string _item)
        {
            if ((int)_neded.type < length)
            {
                data.currencies[(int)_neded.type].UseCurrency(_neded.count, _category, _item);
            }
        }

        /// <summary>
        /// The index and CurrencyName overloads index the array directly, with no bound check
        /// against length.
        /// </summary>
        public void UseCurrency(int _index, BreakInfinity.BigDouble _count, string _category, string _item)
        {
            data.currencies[_index].UseCurrency(_count, _category, _item);
        }

        public void UseCurrency(CurrencyName _name, BreakInfinity.BigDouble _value, string _category, string _item)
        {
            data.currencies[(int)_name.type].UseCurrency(_value, _category, _item);
        }

        /// <summary>
        /// Unlike the spending search, an unknown name here logs an error.
        /// </summary>
        public void AddCurrency(string _name, int _count, string _category, string _item)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    data.currencies[i].AddCurrency(_count, _category, _item);
                    return;
                }
            }
            Debug.LogError("not Found");
        }

        /// <summary>
        /// Credits every entry at once, with no bound check and no animation.
        /// </summary>
        public void AddCurrency(CurrencyNeeded[] _neded, string _category, string _item)
        {
            for (int i = 0, a = _neded.Length; i < a; i++)
            {
                data.currencies[(int)_neded[i].type].AddCurrency(_neded[i].count, _category, _item);
            }
        }

        public void AddCurrency(int _name, int _count, string _category, string _item)
        {
            data.currencies[_name].AddCurrency(_count, _category, _item);
        }

        public void AddCurrency(CurrencyName _name, int _value, string _category, string _item)
        {
            data.currencies[(int)_name.type].AddCurrency(_value, _category, _item);
        }

        public void AddCurrency(CurrencyNeeded _name, string _category = "", string _item = "")
        {
            data.currencies[(int)_name.type].AddCurrency(_name.count, _category, _item);

        }

        public void AddCurrency(CurrencyNeeded[] _value, Vector3 _startPos, string _category, string _item)
        {
            for (int i = 0, leng = _value.Length; i < leng; i++)
            {
                AddCurrency(_value[i], _startPos, _category, _item);
            }
        }

        /// <summary>
        /// Sends the amount as four flying pieces from _startPos to the currency's latest shower;
        /// the pieces credit the currency as they land, not this method.
        /// </summary>
        public void AddCurrency(CurrencyNeeded _value, Vector3 _startPos, string _category, string _item)
        {
            if (!setShower)
            {
                // With no shower to fly the icons, the amount is credited at once.
                AddCurrency(_value, _category, _item);
                Debug.LogError("Not set Shower");
                return;
            }
            cashtr = _value.GetLastShower;
            if (cashtr == null)
            {
                // With no shower transform, the pieces head for viewport point (0.5, -1): the
                // horizontal centre, one screen height below the bottom edge.
                shower.Show(_value, _category, _item, _startPos, Camera.main.ViewportToScreenPoint(new Vector3(0.5f, -1f, 0f)), 4);
                Debug.LogError("Not Found Shower");
                return;
            }
            shower.Show(_value, _category, _item, _startPos, cashtr.position, 4);
        }

        /// <summary>
        /// Returns 0 for an unknown name, the same value as an empty balance.
        /// </summary>
        public BreakInfinity.BigDouble CountCurrency(string _name)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    return data.currencies[i].CountCurrency();
                }
            }
            return 0;
        }

        public BreakInfinity.BigDouble CountCurrency(CurrencyNeeded _neded)
        {
            if ((int)_neded.type < length)
            {
                return data.currencies[(int)_neded.type].CountCurrency();
            }
            return 0;
        }

        public BreakInfinity.BigDouble CountCurrency(CurrencyName _neded)
        {
            if ((int)_neded.type < length)
            {
                return data.currencies[(int)_neded.type].CountCurrency();
            }
            return 0;
        }

        public BreakInfinity.BigDouble CountCurrency(int _index)
        {
            return data.currencies[_index].CountCurrency();
        }

        /// <summary>
        /// The GetCurrency overloads return null when the name or type is not found; the int
        /// overload indexes directly.
        /// </summary>
        public CurrencyData.Currency GetCurrency(string _name)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    return data.currencies[i];
                }
            }
            return null;
        }

        public CurrencyData.Currency GetCurrency(CurrencyNeeded _neded)
        {
            if ((int)_neded.type < length)
            {
                return data.currencies[(int)_neded.type];
            }
            return null;
        }

        public CurrencyData.Currency GetCurrency(CurrencyName _neded)
        {
            if ((int)_neded.type < length)
            {
                return data.currencies[(int)_neded.type];
            }
            return null;
        }

        /// <summary>
        /// Runs the currency's ShowBuy directly, without any balance check.
        /// </summary>
        public void ShowNoCurrencyEvent(NameCurrency _neded)
        {
            if ((int)_neded < length)
            {
                data.currencies[(int)_neded].ShowBuy();
            }
        }

        public CurrencyData.Currency GetCurrency(int _index)
        {
            return data.currencies[_index];
        }

        /// <summary>
        /// The callback receives every later change of that currency's total, and the transform
        /// becomes a candidate for LastShower; pair each AddEvent with a RemoveEvent that uses the
        /// same delegate and transform.
        /// </summary>
        public void AddEvent(NameCurrency _index, Action<BreakInfinity.BigDouble> _event, Transform _tr)
        {
            data.currencies[(int)_index].AddShower(_event, _tr);
        }

        public void RemoveEvent(NameCurrency _index, Action<BreakInfinity.BigDouble> _event, Transform _tr)
        {
            data.currencies[(int)_index].RemoveShower(_event, _tr);
        }
    }
}
