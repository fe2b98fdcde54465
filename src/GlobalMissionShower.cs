/*
 * Draws the global mission panel: the item icon, the current mission's reward and a progress bar
 * with a count label.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

public class GlobalMissionShower : MonoBehaviour
{
    public Image icon_mg;
    public Image progessBar_img;
    public RTLTextMeshPro count_txt;
    public Dalsaza.system.Currency.CurrencyGroupShower_Item rewardShower;

    public void ShowItem(Sprite _icon, GlobalMissionData.Reward _reward)
    {
        icon_mg.sprite = _icon;
        rewardShower.Show(new Dalsaza.system.Currency.CurrencyManager.CurrencyNeeded()
        {
            type = _reward.type.type,
            count = _reward.value
        });
    }

    public void SetProgessBar(float _value, float _max)
    {
        // Both values are truncated for the label, so 7.6 of 10 reads 7/10 while the fill is 0.76;
        // _max must be nonzero.
        count_txt.text = ((int)_value).ToString() + "/" + ((int)_max).ToString();
        progessBar_img.fillAmount = _value / _max;
    }
}
