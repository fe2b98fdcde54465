/*
 * Pre-level page where the player picks up to two paid boosters before starting a level. Every
 * game state change re-initialises both boosters, which drops any Selected state, and then shows
 * the page only in the PreLevel state. Show(UnityAction) installs the play action, which receives
 * whether each booster is selected, along with the cancel action.
 */
using RTLTMPro;
using Dalsaza.system.Currency;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PreLevel : PageStructure
{

    public RTLTextMeshPro level_txt;

    public Config config;

    [Header("-> Booster01")]
    public BoosterSelectedUI booster_01;

    [Header("-> Booster02")]
    public BoosterSelectedUI booster_02;


    public ButtonController play_btn;

    public ButtonController cancel_btn;

    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        // This runs before Show, so the boosters open the screen unselected unless they are
        // locked.
        booster_01.Init();
        booster_02.Init();
        if (_state == GameManager.State.PreLevel)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }
    public override void Show()
    {
        base.Show();
        level_txt.text = GameManager.level.nameLevel;
    }
    /// <summary>
    /// This overload only wires the buttons and does not display the page.
    /// </summary>
    public void Show(UnityAction<bool , bool> _Play)
    {
        play_btn.onClick = () =>
        {
            _Play.Invoke( booster_01.isActive , booster_02.isActive);
        };

        cancel_btn.onClick = () =>
        {
            // Cancelling refunds the selected boosters and gives 1 hp back to the energy system
            // before returning to the menu.
            booster_01.Cancel();
            booster_02.Cancel();
            GameManager.energySystem.AddHp(1, false);
            GameManager.MainMenu();
        };
    }
    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// This Init does not call base.Init, so enabling the page neither plays Idle nor hides it; it
    /// registers the page as GameManager.preLevel and prepares both boosters.
    /// </summary>
    public override void Init()
    {
        GameManager.preLevel = this;
        booster_01.Init();
        booster_02.Init();
    }
}
