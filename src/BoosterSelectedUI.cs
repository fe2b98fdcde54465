/*
 * Drives one pre-level booster toggle as a three-state machine (Lock, UnSelected, Selected),
 * charging price when it is selected and refunding it when it is deselected or cancelled. Init
 * wires the button to Click and turns any leftover Selected state back to UnSelected with no
 * refund. Click and Cancel move currency through CurrencyManager.Instance. UpdateState shows
 * exactly one of lockObj, selectObj or countObj for the current state, and isActive reports
 * whether the booster is selected.
 */
using Dalsaza.system.Currency;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BoosterSelectedUI : MonoBehaviour
{
    public GameObject lockObj;
    public GameObject selectObj;
    public GameObject countObj;

    public Button select_btn;

    public bool isActive { get { return state == State.Selected; } }

    public State state;

    public CurrencyManager.CurrencyNeeded price;

    public enum State
    {
        Lock ,
        UnSelected ,
        Selected
    }

    public void Init()
    {
        // Clearing the listeners first stops repeated Init calls from stacking several Click
        // handlers on one button.
        select_btn.onClick.RemoveAllListeners();
        select_btn.onClick.AddListener(Click);

        // A Selected booster drops back to UnSelected here without a refund; only Click and Cancel
        // return the price.
        if (state == State.Selected) state = State.UnSelected;

        UpdateState();
    }

    public void Click()
    {
        switch (state)
        {
            case State.UnSelected:
                // Pay
                if (CurrencyManager.Instance.ChekCount(price, true))
                {
                    // Buy
                    CurrencyManager.Instance.UseCurrency(price, "PowerUp" , gameObject.name);
                    state = State.Selected;
                } else
                {
                    // When the price cannot be paid, the state stays UnSelected and the purchase
                    // page opens for the matching config item.
                    GameManager.buyPowerUpPage.Show(GameManager.level.config.GetItem(price));
                }
                break;
            case State.Selected:
                // Deselecting refunds the same price that selecting charged.
                CurrencyManager.Instance.AddCurrency(price , "PowerUp" , gameObject.name);
                state = State.UnSelected;
                break;
            case State.Lock:
                break;
        }
        UpdateState();
    }

    public void UpdateState()
    {
        switch (state)
        {
            case State.UnSelected:

                lockObj.SetActive(false);
                selectObj.SetActive(false);
                countObj.SetActive(true);
                break;
            case State.Selected:
                lockObj.SetActive(false);
                selectObj.SetActive(true);
                countObj.SetActive(false);
                break;
            case State.Lock:
                lockObj.SetActive(true);
                selectObj.SetActive(false);
                countObj.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Unlike Click, Cancel does not call UpdateState, so the visible objects stay as they were
    /// until the next UpdateState or Init.
    /// </summary>
    public void Cancel()
    {
        switch (state)
        {
            case State.UnSelected:
                break;
            case State.Selected:
                CurrencyManager.Instance.AddCurrency(price, "PowerUp" , gameObject.name);
                state = State.UnSelected;
                break;
            case State.Lock:
                break;
        }
    }
}
