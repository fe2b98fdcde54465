/*
 * Lists several currency amounts with pooled item views. Each Show first hides every pooled item
 * and then fills one item per amount, so a call replaces what the previous call showed.
 */
using Dalsaza.Tool.ObjectPool;
using UnityEngine;

namespace Dalsaza.system.Currency
{
    public class CurrencyGroupShower : MonoBehaviour
    {
        public ObjectPool<CurrencyGroupShower_Item> pool;

        public void Init()
        {
            pool.Init();
        }

        public void Show(CurrencyManager.CurrencyNeeded[] _currencies)
        {
            pool.HideAll();
            for (int i = 0, a = _currencies.Length; i < a; i++)
            {
                // Zero amounts get no item.
                if (_currencies[i].count != 0)
                {
                    pool.EmptyObject.Show(_currencies[i]);
                }
            }
        }

        public void Show(CurrencyManager.CurrencyNeeded _currencies)
        {
            pool.HideAll();
            pool.EmptyObject.Show(_currencies);
        }
    }
}
