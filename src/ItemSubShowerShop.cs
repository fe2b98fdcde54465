/*
 * Shows one currency amount in a shop row. The count is formatted by FormatCashInt when formatcash
 * is set, or else as a whole number with group separators.
 */
using Dalsaza.system.Currency;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemSubShowerShop : MonoBehaviour
{
    public Image icon_img;
    public RTLTextMeshPro count_txt;
    public string format;
    public bool formatcash = true;

    internal void Init(CurrencyManager.CurrencyNeeded _currency)
    {
        icon_img.sprite = _currency.GetSprite;
        if (formatcash)
            count_txt.text = _currency.count.FormatCashInt();
        else
            count_txt.text = _currency.count.ToInt().ToString("N0");
        gameObject.SetActive(true);
    }

    public void Hide() { gameObject.SetActive(false); }
}
