/*
 * Spawns reward animations from a pool of ItemRewardShower pieces, released 0.05 real-time seconds
 * apart by a coroutine. It registers itself with CurrencyManager while enabled, so positional
 * AddCurrency calls reach it, and it clears the manager's shower when disabled. With ui off, start
 * points are world positions converted to screen points, while targets are used as given.
 */
using Dalsaza.Tool.ObjectPool;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Dalsaza.system.Currency
{
    public class RewardShower : MonoBehaviour
    {
        public ObjectPool<ItemRewardShower> pool;
        public bool ui = true;

        public void Awake()
        {
            GameManager.rewardShower = this;
            pool.Init();
            pool.HideAll();
        }

        private void OnEnable()
        {
            if (CurrencyManager.Instance != null)
            {
                CurrencyManager.Instance.Setshower(this);
            }
        }

        private void OnDisable()
        {
            if (CurrencyManager.Instance != null)
            {
                // RemoveShower clears the manager's shower, whichever one is registered.
                CurrencyManager.Instance.RemoveShower();
            }
        }

        internal void Show(CurrencyManager.CurrencyNeeded _value, string _category, string _item, Vector3 _startPos, Vector3 _position, int _count = 4)
        {
            StartCoroutine(DelayCall(_value, _category, _item, _startPos, _position, _count));
        }

        internal void Show(Sprite _value, string _category, string _item, Vector3 _startPos, Vector3 _position, int _count = 1, UnityAction _action = null)
        {
            StartCoroutine(DelayCall(_value, _category, _item, _startPos, _position, _count, _action));
        }

        private IEnumerator DelayCall(CurrencyManager.CurrencyNeeded _value, string _category, string _item, Vector3 _startPos, Vector3 _position, int _count = 1)
        {
            CurrencyManager.CurrencyNeeded reward = new CurrencyManager.CurrencyNeeded();
            // Small amounts fly as one piece per unit: 3 gives three pieces of 1, while 100 with
            // the default four pieces gives four pieces of 25.
            if (_value.count <= 4)
            {
                _count = _value.count.ToInt();
            }
            // Every piece shares this one object, so each landing credits reward.count and all the
            // landings together give the full amount.
            reward.count = _value.count / _count;
            reward.type = _value.type;
            for (int i = 0; i < _count; i++)
            {
                if (ui)
                {
                    pool.EmptyObject.Show(reward, _category, _item, _startPos, _position);
                }
                else
                {
                    pool.EmptyObject.Show(reward, _category, _item, Camera.main.WorldToScreenPoint(_startPos), _position);
                }
                yield return new WaitForSecondsRealtime(.05f);
            }
        }

        private IEnumerator DelayCall(Sprite _value, string _category, string _item, Vector3 _startPos, Vector3 _position, int _count = 1, UnityAction _action = null)
        {
            // Each piece receives the same _action, so the action runs once per landed piece.
            for (int i = 0; i < _count; i++)
            {
                if (ui)
                {
                    pool.EmptyObject.Show(_value, _category, _item, _startPos, _position, _action);
                }
                else
                {
                    pool.EmptyObject.Show(_value, _category, _item, Camera.main.WorldToScreenPoint(_startPos), _position, _action);
                }
                yield return new WaitForSecondsRealtime(.05f);
            }
        }
    }
}
