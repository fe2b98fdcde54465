/*
 * Page that offers to refill energy for priceEnergy. Init wires the buttons, finds the
 * EnergySystem in the scene and shows the price. Show then switches between a disabled fill button
 * with fill_txt when energy is full and an enabled button with the price otherwise. Filling spends
 * the price, calls Full on the energy system and hides the page.
 */
using UnityEngine;
using RTLTMPro;
using Dalsaza.system.Currency;

public class EnergyPage : PageStructure
{
    [SerializeField]
    bool show;
    public EnergySystem energy;

    public CurrencyGroupShower_Item showerPrice;
    public CurrencyManager.CurrencyNeeded priceEnergy;
    public ButtonController fill_btn;
    public ButtonController back_btn;

    public RTLTextMeshPro fill_txt;

    public override void Init()
    {
        fill_btn.onClick = Fillenergy;
        back_btn.onClick = Hide;

        // FindObjectOfType returns the first active EnergySystem it finds, or null when there is
        // none, and Show reads energy.full from it.
        energy = FindObjectOfType<EnergySystem>();

        showerPrice.Show(priceEnergy);
    }

    public override void Show()
    {
        base.Show();
        if (energy.full)
        {
            fill_btn.btn.interactable = false;
            show = false;
            showerPrice.gameObject.SetActive(false);
            fill_txt.gameObject.SetActive(true);
        }
        else
        {
            show = true;
            fill_btn.btn.interactable = true;
            showerPrice.gameObject.SetActive(true);
            fill_txt.gameObject.SetActive(false);
        }
    }
    private void FixedUpdate()
    {
        if (!show) return; 
    }

    void Fillenergy()
    {
        // If the price cannot be paid, energy is left unchanged and the shop opens instead.
        if (priceEnergy.Available)
        {
            CurrencyManager.Instance.UseCurrency(priceEnergy , "Buy Energy" , "");
            energy.Full();
            Hide();
        } else
        {
            GameManager.shop.Show();
        }
    }
}
