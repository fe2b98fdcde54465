/*
 * Toggles scene objects by tutorial progress: enabling registers UpdateState with TutorialManager,
 * which calls it at once with the current step and again on each change, and disabling unregisters
 * it. Each call fires one of inState/notState and one of tutorialState/normalState.
 */
using Dalsaza.Helper.Singleton;
using static Dalsaza.SpecialData;
using UnityEngine;
using UnityEngine.Events;

public class TutorialController : MonoBehaviour
{
    public Tutorial state;

    [Header("<")]
    public UnityEvent tutorialState;
    [Header(">=")]
    public UnityEvent normalState;
    [Header("==")]
    public UnityEvent inState;
    [Header("!=")]
    public UnityEvent notState;
    public void OnEnable()
    {
        TutorialManager.Instance.AddAction(UpdateState);
    }
    public void OnDisable()
    {
        if (TutorialManager.Instance!=null)
        {
            TutorialManager.Instance.RemoveAction(UpdateState);
        }
    }

    public void UpdateState(Tutorial _state)
    {
        if (state == _state)
        {
            if (inState != null)
            {
                inState.Invoke();
            }
        }
        else
        {

            if (notState != null)
            {

                notState.Invoke();
            }
        }
        // A configured step above the current one means it isn't reached yet: configured 3,
        // current 1 gives notState plus tutorialState, while current 3 gives inState plus
        // normalState.
        if (state > _state)
        {
            if (tutorialState != null)
            {

                tutorialState.Invoke();
            }
        }
        else
        {
            if (normalState != null)
            {
                normalState.Invoke();

            }
        }
    }
}
