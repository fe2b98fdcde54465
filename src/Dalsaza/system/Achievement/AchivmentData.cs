/*
 * Holds an achievement's levels as an asset, along with its progress, stored under a PlayerPrefs
 * key built from the asset name. Use adds progress and sets readyReward against the current
 * level's target. GiveReward pays that level's reward, advances the level or marks it finished,
 * and saves. Use refreshes the linked UI row but never saves, so progress added since the last
 * reward is only stored on a later Save.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.system.Achievement;
using Newtonsoft.Json;
using Dalsaza.system.Currency;

namespace Dalsaza.system.Achievement
{
    [CreateAssetMenu(fileName = "Achivment_", menuName = "Dalsaza/Achivment/Data", order = 1)]
    public class AchivmentData : ScriptableObject
    {
        [System.Serializable]
        public class Level
        {
            public ObscuredInt value;
            public CurrencyManager.CurrencyNeeded reward;
        }

        /// <summary>
        /// Plain-typed copy of the progress fields for JSON, since the live fields use obscured
        /// types.
        /// </summary>
        [System.Serializable]
        public class DataAchivment
        {
            public int now;
            public int level;
            public bool finish;
            public bool readyReward;
        }

        #region Variables

        //=>Inspector

        [Header("-> Detail")]
        public string title;
        [TextArea(2, 3)]
        public string description;
        public Sprite icon;
        /// <summary>
        /// Set by AchievementUI when the panel is shown. Stays null until then, so Use skips the
        /// refresh.
        /// </summary>
        public AchievementItemUi shower;

        [Header("-> Levels")]
        public Level[] levels;


        public ObscuredInt now = 0;
        public ObscuredInt level = 0;
        public ObscuredBool finish = false;
        public ObscuredBool readyReward = false;
        #endregion


        /// <summary>
        /// Indexes levels by level. GiveReward never moves level past the last index.
        /// </summary>
        public Level nowLevel
        {
            get { return levels[level]; }
        }
        #region Load & Save Methodes
        public void Load()
        {
            // With no saved entry, the default is a serialized new DataAchivment, so progress
            // starts at zero, level 0, not finished and no reward. Renaming the asset changes the
            // key, and its saved progress is no longer found.
            DataAchivment data = JsonConvert.DeserializeObject<DataAchivment>(PlayerPrefs.GetString("Achivment_" + name, JsonConvert.SerializeObject(new DataAchivment())));
            now = data.now;
            level = data.level;
            finish = data.finish;
            readyReward = data.readyReward;
        }

        public void Save()
        {
            DataAchivment data = new DataAchivment();
            data.now = now;
            data.level = level;
            data.finish = finish;
            data.readyReward = readyReward;
            PlayerPrefs.SetString("Achivment_" + name, JsonConvert.SerializeObject(data));
        }
        #endregion

        #region Custom Methodes

        public bool Use()
        {
            now++;
            // Recomputed on each call against the current level's target. With target 10 and now
            // 9, one Use makes it true. A finished achievement has no reward ready.
            readyReward = !finish && now >= nowLevel.value;
            if (shower != null)
                shower.UpdateData();
            return readyReward;
        }

        public bool Use(ObscuredInt _value)
        {
            // Adds an arbitrary amount instead of one. The reward check is the same as in the
            // single-step Use.
            now += _value;
            readyReward = !finish && now >= nowLevel.value;
            if (shower != null)
                shower.UpdateData();
            return readyReward;
        }

        public void GiveReward()
        {
            // Does nothing unless a reward is ready, so repeated calls pay only once.
            if (readyReward)
            {
                readyReward = false;
                CurrencyManager.Instance.AddCurrency(nowLevel.reward, "Achivment", name);
                // With three levels and level 2, the achievement becomes finished and level stays
                // 2. From level 0 it moves to 1. now is not reset, so 12 points toward a target of
                // 10 carry over to the next target, and readyReward is only set again by the next
                // Use.
                if (level + 1 >= levels.Length)
                    finish = true;
                else
                    level++;
                Save();
            }
        }

        #endregion
    }
}
