/*
 * Game-over page that shows a currency reward, which a rewarded ad can raise either by doubling it
 * or by adding the ad's own reward count, depending on x2Reward. Show stores the reward and the
 * main-menu callback, resets x2 and sets up the ad with its label. AddReward updates the displayed
 * value, and MainMenu passes x2 to the stored callback.
 */
using UnityEngine;
using UnityEngine.Events;
using Dalsaza.system.Currency;
using RTLTMPro;
using UnityEngine.UI;


public class GameOver : PageStructure
{
    public CurrencyGroupShower_Item reward;
    public ButtonController mainMenu_btn;

    UnityAction<bool> mainMenu;

    CurrencyManager.CurrencyNeeded rewardValue;

    [Header("-> Video")]
    public AdsUnit ad;
    public bool x2Reward;

    bool x2;

    public override void Init()
    {
        base.Init();
        GameManager.gameOver = this;
    }

    /// <summary>
    /// Example: a reward of 50 becomes 100 and x2 becomes true; the whole ad object is hidden
    /// rather than just its button.
    /// </summary>
    public void DoubleCoin()
    {
        root.SetActive(true);
        ad.gameObject.SetActive(false);

        rewardValue.count *= 2;
        reward.Show(rewardValue);
        x2 = true;
    }

    public void MainMenu()
    {
        mainMenu(x2);
    }

    public void Show(CurrencyManager.CurrencyNeeded _reward, UnityAction<bool> _mainMenu)
    {
        base.Show();
        mainMenu = _mainMenu;
        x2 = false;
        rewardValue = _reward;
        root.SetActive(true);
        reward.Show(rewardValue);
        // The main-menu button only hides the page; the stored mainMenu callback runs only through
        // MainMenu().
        mainMenu_btn.onClick = Hide;

        if (x2Reward)
        {
            ad.Init("X2" , AddReward);
        } else
        {
            // The label shows the bonus, for example "+20" when ad.reward.count is 20.
            ad.Init("+" + ad.reward.count , AddReward);
        }
    }

    public void AddReward()
    {
        ad.button.gameObject.SetActive(false);
        if (x2Reward)
        {
            rewardValue.count *= 2;
            x2 = true;
        } else
        {
            // In additive mode x2 stays false, so MainMenu reports no doubling even though the
            // count grew.
            rewardValue.count += ad.reward.count;
            x2 = false;
        }
        reward.Show(rewardValue);
    }
    public override void Hide()
    {
        base.Hide();
    }
}
