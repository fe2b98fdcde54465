/*
 * Pop-up page that sells a power-up. Show copies the icon, price and item from a Config.Item and
 * displays them, and the fill button spends price, grants item, then hides the page. Init
 * registers the page as GameManager.buyPowerUpPage, which BoosterSelectedUI and PowerUpShower
 * open.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using Dalsaza.system.Currency;

public class BuyPowerUpPage : PageStructure
{
    public Image icon_img;
    public CurrencyManager.CurrencyNeeded price;
    public CurrencyManager.CurrencyNeeded item;

    public RTLTextMeshPro count_txt;
    public CurrencyGroupShower_Item showerPrice;

    public ButtonController fill_btn;
    public ButtonController back_btn;

    public override void Init()
    {
        fill_btn.onClick = AddItem;
        back_btn.onClick = Hide;
        GameManager.buyPowerUpPage = this;
    }

    public void Show(Config.Item _item)
    {
        base.Show();

        icon_img.sprite = _item.icon;
        price = _item.price;
        item = _item.item;
        showerPrice.Show(price);
        count_txt.text = "x" + item.count.ToString();
    }

    public override void Hide()
    {
        base.Hide();
        Time.timeScale = 1;
    }

    void AddItem()
    {
        // If price is not available, nothing is spent or granted and the shop page opens instead.
        if (price.Available)
        {
            CurrencyManager.Instance.UseCurrency(price, "Buy Energy" , "");
            CurrencyManager.Instance.AddCurrency(item , "Buy Energy" , "");
            Hide();
        }
        else
        {
            GameManager.shop.Show();
        }
    }
}
