/*
 * Drives the in-game HUD page: buttons, level name, timer bar, power-up displays and an on-screen
 * joystick. Init, run on the Init broadcast, hides the page and wires the buttons. Each switch to
 * GamePlay shows the page again and refreshes the level text and power-ups. The joystick methods
 * place the base image, move the handle and light direction markers from the input they are given.
 */
using UnityEngine;
using RTLTMPro;
using UnityEngine.UI;
using Dalsaza.Tool.Timer;
using UnityEngine.Events;
using Dalsaza.system.Currency;

public class HUD : PageStructure
{
    public RTLTextMeshPro timer_txt;
    public RTLTextMeshPro level_txt;
    public ButtonController pause_btn;
    public ButtonController shop_btn;
    public ButtonController setting_btn;
    public Image progesbar_img;
    public CurrencyGroupShower_Item rewardLvl;

    public Animator trueAni;
    [Header("-> PowerUps")]
    public PowerUpShower powerUp_01;

    public PowerUpShower powerUp_02;
    public GameObject powerUp_02_Obj;

    [Header("-> JoyStick")]
    public Vector2 posDefault;
    public Image backJoystick_img;
    public Image handle_img;
    public float rangeHandle = 100;
    public float limitY = 1200;
    public GameObject RU;
    public GameObject RD;
    public GameObject LU;
    public GameObject LD;

    public override void Init()
    {
        Hide();
        pause_btn.onClick = Pause;
        // The joystick's top limit is the screen height at 80 percent of the viewport.
        limitY = Camera.main.ViewportToScreenPoint(new Vector2(0, 0.8f)).y;
        shop_btn.onClick = ShowShop;
        setting_btn.onClick = ShowSetting;
    }

    public override void Show()
    {
        base.Show();
        level_txt.text = GameManager.level.nameLevel;
        powerUp_01.SetData(GameManager.level.gamePlay.PowerUp_01, GameManager.level.config.pricePowerUp_01);
        // The second power-up is shown with a price of zero coins.
        powerUp_02.SetData(GameManager.level.gamePlay.ShowSelected_P2, new CurrencyManager.CurrencyNeeded() { type = Dalsaza.SpecialData.NameCurrency.Coin, count = 0 });
    }

    public void True()
    {
        trueAni.Play("True");
    }

    public void ShowShop()
    {
        GameManager.shop.Show();
    }

    public override void UpdateAction(GameManager.State _state)
    {
        base.UpdateAction(_state);
        if (_state == GameManager.State.GamePlay)
        {
            Show();
        }
    }

    public void OnMousDownTrigger()
    {
        GameManager.gamePlay.MouseDown();
    }

    public void OnMousUpTrigger()
    {
        GameManager.gamePlay.MouseUp();
    }

    public void SetPowerUpObj(bool _state)
    {
        powerUp_02_Obj.SetActive(_state);
    }

    public void ShowSetting()
    {
        GameManager.setting.Show();
    }

    internal void SetTimer(int _timer, float _value)
    {
        timer_txt.text = TimeHelper.ConvertIntToTime(_timer);
        progesbar_img.fillAmount = _value;
    }

    public void Restart()
    {
    }

    public void Pause()
    {
        GameManager.SetState(GameManager.State.Pause);
    }

    public void SetJoyStick(Vector2 _pos)
    {
        // The minimum equals the value, so this only caps y at limitY: on a 1920-pixel-high screen
        // limitY is 1536, and a touch at 1800 moves to 1536.
        _pos.y = Mathf.Clamp(_pos.y, _pos.y, limitY);

        backJoystick_img.gameObject.SetActive(true);
        backJoystick_img.transform.position = _pos;
        handle_img.transform.localPosition = Vector2.zero;
    }

    public void HideJoystick()
    {
        // Parks the joystick at the viewport point posDefault, with the handle centred and every
        // direction marker off.
        SetJoyStick(Camera.main.ViewportToScreenPoint(posDefault));
        RU.SetActive(false);
        LU.SetActive(false);
        RD.SetActive(false);
        LD.SetActive(false);
    }

    public void SetHandle(Vector2 _pos)
    {
        // The handle offset scales by rangeHandle, so an input of (0.5, -0.3) with range 100 sits
        // 50 right and 30 down and lights only RD.
        handle_img.transform.localPosition = _pos * rangeHandle;
        // The comparisons include zero, so on an axis two markers light and at the centre all four
        // do.
        RU.SetActive(_pos.y >= 0 && _pos.x >= 0);
        LU.SetActive(_pos.y >= 0 && _pos.x <= 0);
        RD.SetActive(_pos.y <= 0 && _pos.x >= 0);
        LD.SetActive(_pos.y <= 0 && _pos.x <= 0);
    }

    internal void ShowReward(CurrencyManager.CurrencyNeeded _reward)
    {
        rewardLvl.Show(_reward);
    }
}
