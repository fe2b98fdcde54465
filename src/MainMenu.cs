/*
 * Main menu page that sends its buttons to GameManager actions: play opens the pre-level step,
 * both shop buttons open the shop, the heart button opens the energy panel, and the optional
 * settings button opens settings. It refreshes the level name on Start and on every Show, and it
 * hides on any game state change.
 */
using UnityEngine;
using RTLTMPro;
using Dalsaza.system.Currency;

public class MainMenu : PageStructure
{
    public ButtonController play_btn;
    public ButtonController shop_btn;
    public ButtonController openShop_btn;
    public ButtonController heart_btn;
    public ButtonController setting_btn;
    public RTLTextMeshPro level_txt;
    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        Hide();
    }
    public void Start()
    {
        level_txt.text = GameManager.level.nameLevel;
    }
    public override void Show()
    {
        base.Show();
        level_txt.text = GameManager.level.nameLevel;
    }
    public override void Hide()
    {
        base.Hide();
    }
    /// <summary>
    /// This Init does not call base.Init, so enabling this page neither plays Idle nor hides it.
    /// </summary>
    public override void Init()
    {
        play_btn.onClick = Play;
        // The chained assignment gives both shop buttons the same OpenShop handler.
        openShop_btn.onClick = shop_btn.onClick = OpenShop;
        heart_btn.onClick = OpenHeart;
        // setting_btn may be left unassigned, in which case no settings handler is wired.
        if (setting_btn != null)
            setting_btn.onClick = OpenSetting;
    }
    public void Play()
    {
        GameManager.ShowPreLevel();
    }
    public void OpenShop()
    {
        GameManager.OpenShop();
    }

    public void OpenHeart()
    {
        GameManager.energySystem.ShowPanel();
    }

    public void OpenSetting()
    {
        GameManager.setting.Show();
    }
}
