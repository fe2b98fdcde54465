/*
 * Shows the achievement panel by taking one pooled row per achievement from the Achievement
 * singleton. Each achievement is filled into its row. Each row is also stored as that
 * achievement's shower, so later progress refreshes that row.
 */
using Dalsaza.Helper.Singleton;
using Dalsaza.Tool.ObjectPool;
using UnityEngine;

namespace Dalsaza.system.Achievement
{
    public class AchievementUI : MonoBehaviour
    {
        #region Variables

        //=>Inspector
        public Achievement achievement;
        /// <summary>
        /// Guards the one-time setup. OnEnable calls Start itself, and Unity calls Start again
        /// afterwards.
        /// </summary>
        bool init;
        [Header("->UI")]
        public GameObject panel;
        public ObjectPool<AchievementItemUi> poolUi;

        public int countAchievement;
        #endregion

        #region General Methodes

        void Start()
        {
            if (init)
                return;
            poolUi.Init();
            poolUi.HideAll();
            achievement = Singleton<Achievement>.Instance;
            // The count is copied once at setup, so later changes to the singleton's count are not
            // seen here.
            countAchievement = achievement.countAchivment;
            init = true;
        }

        void OnEnable()
        {
            Start();
            Show();
        }

        #endregion

        #region Custom Methodes

        public void Show()
        {
            print("Show Achievement");
            panel.SetActive(true);
            // Hides the pooled rows before they are handed out again for this display.
            poolUi.HideAll();
            for (int i = 0; i < countAchievement; i++)
            {
                achievement.achivments[i].shower = poolUi.EmptyObject;
                achievement.achivments[i].shower.Show(i, achievement.achivments[i]);
            }
        }
        #endregion
    }
}
