/*
 * Yes/no offer page that registers itself, based on its serialized state, as either
 * GameManager.extraChanceTime or GameManager.extraChanceBomb. Show sets the reward to display and
 * installs the caller's yes and no actions.
 */
using UnityEngine;
using Dalsaza.system.Currency;
using RTLTMPro;
using UnityEngine.Events;
using UnityEngine.UI;


public class ExtraChance : PageStructure
{
    public GameManager.State state;
    public CurrencyGroupShower_Item reward;

    public ButtonController yes_btn;
    public ButtonController no_btn;


    public CurrencyManager.CurrencyNeeded rewardValue;

    public override void Init()
    {
        base.Init();
        if (state == GameManager.State.ExtraChanceTime)
        {
            GameManager.extraChanceTime = this;
        }
        if (state == GameManager.State.ExtraChanceBomb)
        {
            GameManager.extraChanceBomb = this;
        }
    }

    public void Show(CurrencyManager.CurrencyNeeded _reward ,UnityAction _yes , UnityAction _no)
    {
        base.Show();
        rewardValue = _reward;
        yes_btn.onClick = _yes;
        no_btn.onClick = _no;
        reward.Show(rewardValue);
    }

    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        // Any game state change hides the page, so Show must run after the state update for the
        // page to stay visible.
        Hide();
    }
}
