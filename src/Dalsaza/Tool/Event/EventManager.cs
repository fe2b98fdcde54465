/*
 * Runs delayed actions on the physics step and calls a shared Save callback when the app quits,
 * loses focus or is unpaused. The instance is created on first access and kept across scene loads.
 * countEvent mirrors delayEvents.Count, so the list should only change through AddDelayEvent,
 * RemoveDelayEvent and FixedUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalsaza.Tool.Event
{
    public class EventManager : MonoBehaviour
    {
        private static bool init;
        public static EventManager _instance;
        /// <summary>
        /// On first access it creates a GameObject named "EventManager", adds this component and
        /// marks it DontDestroyOnLoad.
        /// </summary>
        public static EventManager instance
        {
            get
            {
                if (!init)
                {
                    var temp = new GameObject("EventManager");
                    _instance = temp.AddComponent<EventManager>();
                    DontDestroyOnLoad(temp);
                    init = true;
                }
                return _instance;
            }
        }
        [System.Serializable]
        public class Event
        {
            public float time;
            public System.Action action;
            public Event(float _time, System.Action _action)
            {
                time = _time;
                action = _action;
            }
            /// <summary>
            /// Subtracts one fixed step and reports whether the delay has run out. With 0.05 and a
            /// 0.02 step the values go 0.03, 0.01, -0.01, so the event fires on the third step.
            /// </summary>
            public bool Calculate()
            {
                time -= Time.fixedDeltaTime;
                return (time <= 0);
            }
        }
        public List<Event> delayEvents = new List<Event>();
        public System.Action Save;
        int countEvent;
        private void FixedUpdate()
        {
            // Walks backwards so removing an entry does not skip the ones still to be checked.
            for (int i = countEvent - 1; i > -1; i--)
            {
                if (delayEvents[i].Calculate())
                {
                    // Taken out before it runs, so an action that removes queued events cannot
                    // shift another one into its place; i is kept inside the shortened list.
                    System.Action action = delayEvents[i].action;
                    delayEvents.RemoveAt(i);
                    countEvent--;
                    action();
                    i = System.Math.Min(i, countEvent);
                }
            }
        }

        private void OnApplicationQuit()
        {
            if (Save != null)
            {
                Save();
            }
        }

        void OnApplicationFocus(bool focus)
        {
            if (!focus)
            {
                if (Save != null)
                {
                    Save();
                }
            }
        }
        /// <summary>
        /// Save runs when pause is false, that is, when the app resumes.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                if (Save != null)
                {
                    Save();
                }
            }
        }
        public void AddDelayEvent(float _time, System.Action _action)
        {
            delayEvents.Add(new Event(_time, _action));
            countEvent++;
        }
        /// <summary>
        /// Removes every queued event whose action equals _action, going from the back. Only the
        /// delegate that was actually queued will match.
        /// </summary>
        public void RemoveDelayEvent(System.Action _action)
        {
            for (int i = countEvent - 1; i > -1; i--)
            {
                if (delayEvents[i].action == _action)
                {
                    delayEvents.RemoveAt(i);
                    countEvent--;
                }
            }
        }

    }
}
