/*
 * Holds the current tutorial step, saves it under the "Tutorial" PlayerPrefs key and broadcasts
 * each change through updateAction. OnEnable, also reached through Init, loads the step. Next
 * advances only from the current step, and End jumps to Tutorial.End.
 */
using Dalsaza.Helper.Singleton;
using static Dalsaza.SpecialData;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialManager : Singleton<TutorialManager>
{
    public Tutorial state;
    public Item[] tutorials;

    public UnityAction<Tutorial> updateAction;

    public bool showEditor = true;

    public void Init()
    {
        OnEnable();
    }

    public void OnEnable()
    {
        // In the editor, clearing showEditor skips the saved step and starts at Tutorial.End.
        if (Application.isEditor)
        {
            if (showEditor)
            {

                state = (Tutorial)PlayerPrefs.GetInt("Tutorial", 0);

            }
            else
            {

                state = Tutorial.End;
            }
        }
        else
        {
            state = (Tutorial)PlayerPrefs.GetInt("Tutorial", 0);
        }
      
        if (updateAction!=null)
        {
            updateAction(state);
        }
    }
    internal void End()
    {
        state = Tutorial.End;
        PlayerPrefs.SetInt("Tutorial", (int)state);
        if (updateAction != null)
        {
            updateAction(state);
        }


    }

    public void Next(Tutorial _state)
    {
        // A stale or repeated step is ignored, so two Next calls for the same step advance only
        // once.
        if (state == _state)
        {

            // With four items, step 3 gives 3 + 1 == 4, so it is the last step: the event is sent
            // but the step stays and no listener is called.
            if ((int)_state + 1 == tutorials.Length)
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Tutorial:" + ((int)_state).ToString() + "_" + _state.ToString());
                print("Edn Tutorial");

            }
            else
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Tutorial:" + ((int)_state).ToString() + "_" + _state.ToString());
                state = _state + 1;
                if (updateAction != null)
                {
                    updateAction(state);
                }
            }
            PlayerPrefs.SetInt("Tutorial", (int)state);
        }

    }
    public void AddAction(UnityAction<Tutorial> _action)
    {
        updateAction += _action;
        // A new listener gets the current step at once instead of waiting for the next change.
        _action(state);
    }
    public void RemoveAction(UnityAction<Tutorial> _action)
    {
        updateAction -= _action;
    }

    [System.Serializable]
    public class Item
    {
        public string name;

    }
}
