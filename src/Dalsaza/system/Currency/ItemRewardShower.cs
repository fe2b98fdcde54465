/*
 * Animates one pooled reward icon in two legs: a short hop from the start point to a random point
 * set back away from the target, then a longer flight to the target. On landing it credits its
 * reward through CurrencyManager, hides itself for reuse, runs the optional action and plays the
 * gain sound. Timing uses unscaled time, so the flight still runs while the game's time scale is
 * zero.
 */
using Dalsaza.Client.Sound;
using Dalsaza.Helper.Singleton;
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using static Dalsaza.SpecialData.Sound;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dalsaza.system.Currency
{
    public class ItemRewardShower : MonoBehaviour, ObjectPoolInterface
    {
        public RTLTextMeshPro count_txt;
        public Image icon_img;
        public Vector2 target1;
        public Vector2 target2;
        public string category;
        public string item;
        public bool firstTarget;
        public float time1 = 1;
        public float time2 = 5;
        /// <summary>
        /// Range of the random factor for the first leg; negative values put the first target
        /// behind the start, on the side opposite the final target.
        /// </summary>
        public Vector2 zarib = new Vector2(-.5f, -.05f);
        private float timeCash = 0;
        /// <summary>
        /// Holds the object passed to Show, not a copy; RewardShower gives one such object to every
        /// piece of a batch, and each landing credits its count.
        /// </summary>
        private CurrencyManager.CurrencyNeeded reward = new CurrencyManager.CurrencyNeeded();
        private Vector3 cashPos;
        private UnityAction action;
        public Sfx sfxDrop = Sfx.none;//sfx drop
        public Sfx sfxGain = Sfx.none;//sfx gain

        private void LateUpdate()
        {
            Move();
        }

        public void Show(CurrencyManager.CurrencyNeeded _currency, string _category, string _item, Vector2 _startPos, Vector2 _target, Sfx _sfx = Sfx.none)
        {
            transform.position = _startPos;
            cashPos = _startPos;
            reward = _currency;
            icon_img.sprite = reward.GetSprite;
            count_txt.text = reward.count.ToString();
            target2 = _target;
            category = _category;
            item = _item;
            gameObject.SetActive(true);
            // Example: start (0, 0), target (100, 200) and factors of -0.3 for x and -0.1 for y
            // give a first target of (-30, -20); each axis draws its own factor.
            target1.x = _startPos.x + (target2 - _startPos).x * Random.Range(zarib.x, zarib.y);
            target1.y = _startPos.y + (target2 - _startPos).y * Random.Range(zarib.x, zarib.y);
            firstTarget = true;
            timeCash = 0;
            action = null;
            icon_img.SetNativeSize();
            if (sfxDrop != Sfx.none)
            {
                SoundController.Instance.Play(sfxDrop);
            }
        }

        public void Show(Sprite _currency, string _category, string _item, Vector2 _startPos, Vector2 _target, UnityAction _action, Sfx _sfx = Sfx.none)
        {
            transform.position = _startPos;
            cashPos = _startPos;
            // This overload flies a plain sprite; the reward count is set to 0 so the landing adds
            // nothing to any total, and _action is what the landing triggers.
            reward.count = 0;
            icon_img.sprite = _currency;
            count_txt.text = reward.count.ToString();
            target2 = _target;
            category = _category;
            item = _item;
            gameObject.SetActive(true);
            target1.x = _startPos.x + (target2 - _startPos).x * Random.Range(zarib.x, zarib.y);
            target1.y = _startPos.y + (target2 - _startPos).y * Random.Range(zarib.x, zarib.y);
            firstTarget = true;
            timeCash = 0;
            action = _action;
            icon_img.SetNativeSize();
            if (sfxDrop != Sfx.none)
            {
                SoundController.Instance.Play(sfxDrop);
            }
        }

        public bool GetState()
        {
            return gameObject.activeSelf;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void Move()
        {
            if (firstTarget)
            {
                // Vector3.Lerp clamps t to 1, so on the frame where timeCash passes time1 the icon
                // sits exactly on target1 before the second leg starts.
                transform.position = Vector3.Lerp(cashPos, target1, timeCash / time1);
                if (timeCash >= time1)
                {
                    firstTarget = false;
                    timeCash = 0;
                    cashPos = target1;
                }
            }
            else
            {
                transform.position = Vector3.Lerp(cashPos, target2, timeCash / time2);
                if (timeCash >= time2)
                {
                    // The currency changes only here, on arrival; a piece hidden or disabled
                    // before this point never credits its share.
                    CurrencyManager.Instance.AddCurrency(reward, category, item);
                    Hide();
                    timeCash = 0;
                    if (action != null)
                    {
                        action();
                    }
                    //sound
                    if (sfxGain != Sfx.none)
                    {
                        SoundController.Instance.Play(sfxGain);
                    }
                }
            }
            // Advanced after moving, so the first frame of each leg draws at t = 0.
            timeCash += Time.unscaledDeltaTime;
        }
    }
}
