/*
 * In-game power-up button that pays price and runs the assigned action when payment succeeds. If
 * payment fails, it opens the buy page when allowBuy is set and otherwise disables itself.
 * OnEnable disables it up front when price is not available and buying is not allowed. SetData
 * replaces the action and price that later Use calls work with.
 */
using UnityEngine;
using Dalsaza.system.Currency;


public class PowerUpShower : MonoBehaviour
{
    public bool allowBuy;
    public ButtonController use_btn;
    public CurrencyManager.CurrencyNeeded price;
    public UnityEngine.Events.UnityAction action;

    private void OnEnable()
    {
        use_btn.onClick = Use;
        if (allowBuy)
        {
            use_btn.btn.interactable = true;
        } else
        {
            use_btn.btn.interactable = price.Available;
        }
    }

    public void SetData (UnityEngine.Events.UnityAction _action ,CurrencyManager.CurrencyNeeded _price)
    {
        action = _action;
        price = _price;
    }

    public void Use()
    {
        if (price.Use("" , ""))
        {
            // The null check lets the button work with no action assigned.
            action?.Invoke();
        } else
        {
            if (allowBuy)
            {
                GameManager.buyPowerUpPage.Show(GameManager.level.config.GetItem(price));
            } else
            {
                use_btn.btn.interactable = false;
            }
        }
    }
}
