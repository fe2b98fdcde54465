/*
 * Win page that first plays a "Wait" animation and reveals the reward when wait_btn is pressed,
 * after which a rewarded ad can double the reward or add the ad's own count. Show stores the
 * reward and the main-menu callback and sets up the ad. ShowMain plays "Show" and notifies
 * GameManager.globalMission. MainMenu passes x2 to the stored callback.
 */
using UnityEngine;
using UnityEngine.Events;
using Dalsaza.system.Currency;
using RTLTMPro;
using UnityEngine.UI;

public class Win : PageStructure
{
    public CurrencyGroupShower_Item reward;
    public ButtonController mainMenu_btn;
    public Button wait_btn;

    bool x2;

    CurrencyManager.CurrencyNeeded rewardValue;

    UnityAction<bool> mainMenu;

    [Header("-> Video")]
    public AdsUnit ad;
    public bool x2Reward;


    public override void Init()
    {
        base.Init();
        GameManager.win = this;
        // Clearing the listeners first stops repeated Init calls, one per OnEnable, from adding
        // ShowMain more than once.
        wait_btn.onClick.RemoveAllListeners();
        wait_btn.onClick.AddListener(ShowMain);
    }

    public void Show(CurrencyManager.CurrencyNeeded _reward, UnityAction<bool> _mainMenu)
    {
        // This Show skips base.Show, so Time.timeScale is not set to 0 here.
        animator.Play("Wait");
        mainMenu = _mainMenu;
        x2 = false;
        rewardValue = _reward;
        reward.Show(rewardValue);
        mainMenu_btn.onClick = Hide;

        if (x2Reward)
        {
            ad.Init("X2" , AddReward);
        } else
        {
            ad.Init("+" + ad.reward.count, AddReward);
        }
    }

    public void ShowMain()
    {
        animator.Play("Show");
        GameManager.globalMission.AddedItem();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void MainMenu()
    {
        mainMenu(x2);
    }

    public void AddReward()
    {
        ad.button.gameObject.SetActive(false);
        if (x2Reward)
        {
            // Example: 40 becomes 80 and x2 becomes true; in additive mode, 40 plus an ad reward
            // of 10 gives 50, and x2 stays false.
            rewardValue.count *= 2;
            x2 = true;
        }
        else
        {
            rewardValue.count += ad.reward.count;
            x2 = false;
        }
        reward.Show(rewardValue);
    }
}
