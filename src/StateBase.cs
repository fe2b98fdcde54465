/*
 * Base for objects that follow GameManager's state: they listen only while enabled and run Init
 * when the state becomes Init.
 */
using UnityEngine;

public class StateBase : MonoBehaviour
{

    public virtual void OnEnable()
    {
        GameManager.AddAction(UpdateAction);
    }
    public virtual void OnDisable()
    {
        GameManager.RemoveAction(UpdateAction);
    }

    public virtual void UpdateAction(GameManager.State _state)
    {
        if (_state == GameManager.State.Init)
        {
            Init();
        }
    }

    public virtual void Init()
    {

    }

}
