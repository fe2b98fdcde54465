/*
 * Wraps a UI Button so that a click plays a sound, waits delay real seconds, then runs whatever
 * onClick holds at that moment.
 */
using System.Collections;
using System.Collections.Generic;
using Dalsaza.Client.Sound;
using Dalsaza.Helper.Singleton;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour
{
    public UnityAction onClick;
    public float delay = 0.5f;
    public Button btn;
    public Dalsaza.SpecialData.Sound.Sfx sfx = Dalsaza.SpecialData.Sound.Sfx.Click;

    public void OnEnable()
    {
        btn = GetComponent<Button>();

        if (btn == null)
        {
            btn = gameObject.AddComponent<Button>();
        }
        // Clearing first keeps repeated enables from stacking listeners; the coroutine runs on
        // GameManager, so it continues even if the click disables this object.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => { GameManager.Instance.StartCoroutine(Click()); });
    }

    public IEnumerator Click()
    {
        print("Click");
        Singleton<SoundController>.Instance.Play(sfx);
        yield return new WaitForSecondsRealtime(delay);
        if (onClick != null)
        {
            onClick();
        }
        else
        {
            print("Null Action " + name);
        }
    }
}
