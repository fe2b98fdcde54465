/*
 * Displays one achievement as a pooled UI row and sends its reward button to the Achievement
 * singleton. Show fills the icon, texts, progress bar and completed marker from an AchivmentData.
 * UpdateData reruns Show with the stored index and data, so the row refreshes after progress
 * changes. GetState and Hide treat the GameObject's active flag as the pooled state.
 */
using UnityEngine;
using RTLTMPro;
using UnityEngine.UI;
using Dalsaza.system.Achievement;
using Dalsaza.Tool.ObjectPool;
using Dalsaza.Helper.Singleton;

namespace Dalsaza.system.Achievement
{
    public class AchievementItemUi : MonoBehaviour , ObjectPoolInterface
    {
        #region Variables

        public int index;
        public AchivmentData data;

        public Image icon_img;
        public RTLTextMeshPro title_txt;
        public RTLTextMeshPro description_txt;
        public RTLTextMeshPro value_txt;
        public RTLTextMeshPro reward_txt;
        public Image progesBar_img;
        public Image rewardType_img;
        public GameObject completed;
        public Button giveReward_btn;

        #endregion

        #region State Methodes

        public bool GetState()
        {
            return gameObject.activeSelf;
        }
        public void Hide()
        {
            gameObject.SetActive(false);
        }
        #endregion

        #region Custom Methodes

        public void Show(int _index, AchivmentData _data)
        {
            // Activates the row first, so a hidden pooled row becomes visible again when reused.
            gameObject.SetActive(true);
            data = _data;
            index = _index;
            rewardType_img.sprite = data.nowLevel.reward.GetSprite;
            icon_img.sprite = data.icon;
            title_txt.text = data.title;
            description_txt.text = data.description;
            value_txt.text = data.nowLevel.value + "/" + data.now;
            // The multiply by 1f forces float division. For example, now 3 with a level target of
            // 10 gives a fill of 0.3 rather than integer 0.
            progesBar_img.fillAmount = (int)data.now * 1f / (int)data.nowLevel.value;
            reward_txt.text = data.nowLevel.reward.count.ToString();
            completed.SetActive(data.finish);
            // Clearing first keeps repeated Show calls on a reused row from stacking GiveReward
            // handlers, which would run it several times per click.
            giveReward_btn.onClick.RemoveAllListeners();
            giveReward_btn.onClick.AddListener(GiveReward);
            // The button is clickable only while the data has a reward ready.
            if (data.readyReward)
                giveReward_btn.interactable = true;
            else
                giveReward_btn.interactable = false;
        }

        public void GiveReward()
        {
            // Passes this row itself to the Achievement singleton.
            Singleton<Achievement>.Instance.GiveReward(this);
        }
        #endregion

        /// <summary>
        /// Reached from AchivmentData.Use through its shower field after progress changes.
        /// </summary>
        internal void UpdateData()
        {
            Show(index, data);
        }
    }
}
