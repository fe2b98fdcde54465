/*
 * Settings page with a saved sound toggle and two contact-link buttons. Start registers it as
 * GameManager.setting, hides it, loads the saved "Sound" preference into the toggle (default 1,
 * meaning on), applies the matching master-mixer mute and wires the buttons. The back button only
 * hides the page. Toggling saves 1 or 0 and mutes or unmutes the master mixer.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalsaza.Client.Sound;

public class SettingPage : PageStructure
{
    public Toggle sound_toggle;
    public ButtonController back_btn;

    [Header("-> Contact Us")]
    public string eitaa;
    public string telegram;
    public ButtonController tel_btn;
    public ButtonController eitaa_btn;
    public void Start()
    {
        GameManager.setting = this;
        Hide();
        sound_toggle.isOn = PlayerPrefs.GetInt("Sound", 1) == 1;
        // The listener is added after isOn is set, so loading the saved value does not call
        // SetSound; the mute state is applied directly below instead.
        sound_toggle.onValueChanged.AddListener(SetSound);
        if (sound_toggle.isOn)
        {
            SoundController.Instance.UnMuteMasterMixer();
        }
        else
        {
            SoundController.Instance.MuteMasterMixer();
        }
        eitaa_btn.onClick = OpenEitaa;
        tel_btn.onClick = OpenTelegram;
        back_btn.onClick = MainMenu;
    }

    public void MainMenu()
    {
        Hide();
    }

    public void OpenEitaa()
    {
        // Opens the link string set in the inspector through the platform URL handler.
        Application.OpenURL(eitaa);
    }

    public void OpenTelegram()
    {
        Application.OpenURL(telegram);
    }

    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        if (_state == GameManager.State.Setting)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public void SetSound(bool _state)
    {
        // This reads sound_toggle.isOn instead of _state; both hold the same value when the
        // toggle's event calls it.
        if (sound_toggle.isOn)
        {
            PlayerPrefs.SetInt("Sound", 1);
            SoundController.Instance.UnMuteMasterMixer();
        } else
        {
            SoundController.Instance.MuteMasterMixer();
            PlayerPrefs.SetInt("Sound", 0);
        }
    }
}
