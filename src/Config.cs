/*
 * Holds the game's tuning data as an editor-created asset: rewards, fees and power-up prices,
 * colour and bottle sprites, level text files and extra-time settings. GetItem looks up a shop
 * item by currency type. GetSrSprite maps a colour sprite to its bottle sprite by matching array
 * index.
 */
using UnityEngine;
using Dalsaza.system.Currency;

[CreateAssetMenu(fileName = "Config", menuName = "Config", order = 1)]
public class Config : ScriptableObject
{
    public CurrencyManager.CurrencyNeeded firstReward;
    public CurrencyManager.CurrencyNeeded swapFee;
    [Header("-> Color")]
    public Sprite[] sprites; 
    public Sprite[] srBottle;
    [Header("-> Level")]
    public TextAsset[] starterLevel;
    public TextAsset[] levels;
    public CurrencyManager.CurrencyNeeded rewardBottleComplete;
    [Header("-> PowerUp & Booster")]
    public CurrencyManager.CurrencyNeeded pricePowerUp_01;
    public CurrencyManager.CurrencyNeeded pricePowerUp_02;

    public Item[] items;
    public CurrencyManager.CurrencyNeeded priceExtraChance;
    public Sprite srExtraTime;
    public float timeExtraChance = 60;
    public float timeExtraBooster = 60;
    public float freezeTimePowerUp_02 = 10;

    /// <summary>
    /// Returns the first item whose currency type matches, or null if none matches.
    /// </summary>
    public Item GetItem(CurrencyManager.CurrencyNeeded _ui)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].item.type == _ui.type)
            {
                return items[i];
            }
        }
        return null;
    }
    /// <summary>
    /// sprites[i] pairs with srBottle[i], so sprites must be at least as long as srBottle. Returns
    /// null if there is no match.
    /// </summary>
    public Sprite GetSrSprite(Sprite _spr)
    {
        for (int i = 0; i < srBottle.Length; i++)
        {
            if (_spr == sprites[i])
            {
                return srBottle[i];
            }
        }
        return null;
    }

    [System.Serializable]
    public class Item
    {
        public Sprite icon;
        public CurrencyManager.CurrencyNeeded item;
        public CurrencyManager.CurrencyNeeded price;
    }
}
