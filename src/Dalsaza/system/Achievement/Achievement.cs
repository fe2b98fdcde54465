/*
 * Keeps an array of achievement data entries, loads every entry when the singleton wakes, and
 * saves every entry whenever EventManager raises Save and again when the component is disabled.
 * Callers pass an Achivment enum value, which is cast straight to an array index, so the enum
 * order must match the order of the inspector array.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.Helper.Singleton;
using Dalsaza.Tool.Event;
using static Dalsaza.SpecialData;
using UnityEngine;

namespace Dalsaza.system.Achievement
{
    public class Achievement : Singleton<Achievement>, IEventManager
    {
        [Header("->Achvment Data")] public AchivmentData[] achivments;
        /// <summary>
        /// Set by Load; Save walks only this many entries, so a Save that runs before Load writes
        /// nothing.
        /// </summary>
        public int countAchivment = 0;

        private void Awake()
        {
            base.Awake();
            Init();
        }

        public void Init()
        {
            Load();
        }

        public virtual void GiveReward(AchievementItemUi _shower)
        {
            if (_shower.data.readyReward)
            {
                _shower.data.GiveReward();
                _shower.UpdateData();
            }
        }

        public void Use(Achivment _type)
        {
            achivments[(int)_type].Use();
        }

        public void Use(Achivment _type, ObscuredInt _value)
        {
            achivments[(int)_type].Use(_value);
        }

        public void Save()
        {
            for (int i = 0; i < countAchivment; i++)
            {
                achivments[i].Save();
            }
        }

        public void Load()
        {
            countAchivment = achivments.Length;
            for (int i = 0; i < countAchivment; i++)
            {
                achivments[i].Load();
            }
        }

        public void OnEnable()
        {
            EventManager.instance.Save += Save;
        }

        public void OnDisable()
        {
            Save();
            EventManager.instance.Save -= Save;
        }
    }
}
