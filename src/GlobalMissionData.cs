/*
 * Holds the global mission tables: special missions tied to exact levels, a pool of random
 * missions and a list of item icons.
 */
using BreakInfinity;
using Dalsaza.Helper;
using Dalsaza.system.Currency;
using UnityEngine;

[CreateAssetMenu(fileName = "Global_Reward", menuName = "Global_Rewards", order = 1)]
public class GlobalMissionData : ScriptableObject
{
    [Header("-> Special")]
    public DataGlobal[] specailReward;
    [Header("-> Reward")]
    public Mission[] poolMission;
    [Header("-> Item")]
    public Item[] items;

    /// <summary>
    /// Special entries are checked in array order, and the first one listing _level wins. Otherwise
    /// a random pool mission is picked, so poolMission must not be empty.
    /// </summary>
    internal Mission FindMisiion(int _level)
    {
        for (int i = 0; i < specailReward.Length; i++)
        {
            if (specailReward[i].Exist(_level))
                return specailReward[i].mission;
        }
        // The int overload excludes the upper bound, so the index runs from 0 to Length - 1.
        return poolMission[Random.RandomRange(0, poolMission.Length)];
    }

    public Item GetItem()
    {
        return items[Random.RandomRange(0, items.Length)];
    }

    [System.Serializable]
    public class DataGlobal
    {
        public string name;
        public int[] lvls = new int[1];
        public Mission mission;

        /// <summary>
        /// Linear search over lvls; an empty array never matches.
        /// </summary>
        public bool Exist(int _lvl)
        {
            for (int i = 0; i < lvls.Length; i++)
            {
                if (lvls[i] == _lvl)
                    return true;
            }
            return false;
        }
    }

    [System.Serializable]
    public class Reward
    {
        public string name;
        public CurrencyManager.CurrencyName type;
        public BigDouble value;
        public bool timeFree;
        public int countItem = 10;
    }

    [System.Serializable]
    public class Mission
    {
        public string name;
        public int countItem = 10;
        public Reward reward;
    }

    [System.Serializable]
    public class Item
    {
        public Sprite icon;
    }
}
