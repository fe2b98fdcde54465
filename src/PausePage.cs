/*
 * Pause page that is shown only in the Pause game state and hidden in every other state, with
 * buttons that resume play or return to the main menu through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePage : PageStructure
{
    public ButtonController continue_btn;
    public ButtonController mainMenu_btn;

    /// <summary>
    /// The buttons are wired in Start rather than Init, so this happens once when the component
    /// starts.
    /// </summary>
    public void Start()
    {
        continue_btn.onClick = Continue;
        mainMenu_btn.onClick = MainMenu;
    }

    public void MainMenu()
    {
        GameManager.MainMenu();
    }

    public void Continue()
    {
        GameManager.Resume();
    }

    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        if (_state == GameManager.State.Pause)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }
}
