using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using System;
using UnityEngine;


namespace Dalsaza.Tool.Timer
{
    public class TimeHelper
    {
        public static string ConvertIntToTime(int _time)
        {
            TimeSpan ts = TimeSpan.FromSeconds(_time);
            // mm is only the minutes part, so hours never appear here.
            return ts.ToString(@"mm\:ss");
        }
        public static string ConvertIntToTime(float _time)
        {
            // Hours are shown only above 3600 seconds. hh drops whole days.
            if (_time > 3600)
            {
                TimeSpan ts = TimeSpan.FromSeconds(_time);
                return ts.ToString(@"hh\:mm\:ss");
            }
            else
            {
                TimeSpan ts = TimeSpan.FromSeconds(_time);
                return ts.ToString(@"mm\:ss");
            }

        }
        /// <summary>
        /// Field order is reversed for right-to-left text, e.g. 125 seconds gives "05:02".
        /// </summary>
        public static string ConvertIntToTimeRTL(float _time)
        {
         
                if (_time > 3600)
                {
                    TimeSpan ts = TimeSpan.FromSeconds(_time);return ts.ToString(@"ss\:mm\:hh");

                }
                else
                {
                    TimeSpan ts = TimeSpan.FromSeconds(_time);return ts.ToString(@"ss\:mm");

                }
            

        }
    }
    public class Timer : MonoBehaviour
    {
        public bool ForceRtl = true;
        public ObscuredInt period = 60;
        public ObscuredFloat timeRemind = 0;

        /// <summary>
        /// Seconds elapsed in the current period, e.g. period 60 with 45 left gives 15.
        /// </summary>
        public ObscuredFloat timeRemindReverce
        {
            get
            {
                return period - timeRemind;
            }
        }
        bool checkTime = false;
        bool active = false;

        public event Action<int> a_EndTimer;
        public void LateUpdate()
        {
            if (active)
                Calculate();

        }
        public void SetInformation(int _timePeriod)
        {
            period = _timePeriod;
        }
        /// <summary>
        /// Replaces any handlers already attached to a_EndTimer. The saved time is keyed by
        /// GameObject name, so timers with the same name share it.
        /// </summary>
        public void Init(Action<int> _a_EndTime)
        {
            a_EndTimer = _a_EndTime;

            DateTime _now = DateTime.Now;
            // On the first run, the current time is stored, so no periods count as elapsed.
            if (PlayerPrefs.GetString("OldTime" + name) == string.Empty)
            {
                Save();
            }
            DateTime _old = JsonConvert.DeserializeObject<DateTime>(PlayerPrefs.GetString("OldTime" + name));
            TimeSpan difference = _now - _old;


            // Fires once with the number of whole periods passed while closed. Example: period 60
            // and 150 seconds away gives 2, and timeRemind becomes 30. The saved time moves to
            // the last period boundary, so the 30 seconds already passed are kept.
            if ((int)(difference.TotalSeconds / period) > 0)
            {
                RunFunction((int)(difference.TotalSeconds / period));
                PlayerPrefs.SetString("OldTime" + name, JsonConvert.SerializeObject(_now.AddSeconds(-((int)difference.TotalSeconds % period))));
            }
            timeRemind = period - (int)difference.TotalSeconds % period;
            active = true;
        }
        public void Difference()
        {
            // With no stored time, this falls back to now, so nothing fires and timeRemind becomes
            // the full period. The fallback is not saved.
            DateTime _now = DateTime.Now;
            DateTime _old = JsonConvert.DeserializeObject<DateTime>(PlayerPrefs.GetString("OldTime" + name, JsonConvert.SerializeObject(DateTime.Now)));
            TimeSpan difference = _now - _old;

            if ((int)(difference.TotalSeconds / period) > 0)
            {
                RunFunction((int)(difference.TotalSeconds / period));
                PlayerPrefs.SetString("OldTime" + name, JsonConvert.SerializeObject(_now.AddSeconds(-((int)difference.TotalSeconds % period))));
            }
            timeRemind = period - (int)difference.TotalSeconds % period;
        }
        public void Calculate()
        {
            // Unscaled time keeps counting while timeScale is 0.
            timeRemind -= Time.unscaledDeltaTime;
            if (timeRemind < 0)
            {
                // Restarts at the full period, so any overshoot below zero is dropped.
                timeRemind = period;
                RunFunction(1);
            }
        }
        public void RunFunction(int _int)
        {
            // a_EndTimer must have a handler before this runs.
            a_EndTimer(_int);
            // Stores the current time, so the next Init measures elapsed time from this point.
            Save();
        }
        public void Save()
        {
            PlayerPrefs.SetString("OldTime" + name, JsonConvert.SerializeObject(DateTime.Now));
        }

        public void ResetTime()
        {
            print("Reset");
            timeRemind = period;
            Save();
        }
        public string TimeRemindStr
        {
            get
            {
                if (ForceRtl)
                {
                    return TimeHelper.ConvertIntToTimeRTL(timeRemind);
                }
                else
                {

                    return TimeHelper.ConvertIntToTime(timeRemind);
                }
            }
        }
    }
}
