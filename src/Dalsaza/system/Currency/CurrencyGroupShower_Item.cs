/*
 * One pooled row that shows a currency amount and, when SetIcon is on, its icon; GetState and Hide
 * let the pool tell active rows from free ones and release them.
 */
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Currency
{
    public class CurrencyGroupShower_Item : MonoBehaviour, ObjectPoolInterface
    {
        public Image icon_img;
        public RTLTextMeshPro count_Txt;
        public bool SetIcon = true;

        public void Show(CurrencyManager.CurrencyNeeded _value)
        {
            gameObject.SetActive(true);
            count_Txt.text = _value.count.FormatCash();
            if (SetIcon)
            {
                icon_img.sprite = _value.GetSprite;
                icon_img.enabled = true;
            }
        }

        public bool GetState()
        {
            return gameObject.activeSelf;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Unlike the other overloads, this one does not activate the object and it hides the icon,
        /// so it only changes a row that is already shown.
        /// </summary>
        public void Show(string _var)
        {
            count_Txt.text = _var;
            if (SetIcon)
            {
                icon_img.enabled = false;
            }
        }

        public void Show(string _title, Sprite _icon)
        {
            gameObject.SetActive(true);
            count_Txt.text = _title;
            if (SetIcon)
            {
                icon_img.sprite = _icon;
                icon_img.enabled = true;
            }
        }
    }
}
