using RTLTMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MessageController : MonoBehaviour
{
    public static MessageController instance;
    public GameObject panel;
    public RTLTextMeshPro message_txt;
    public Button submit_btn;
    public Button cancel_btn;

    void Awake()
    {
        instance = this;
        Hide();
    }
    /// <summary>
    /// Submit and cancel listeners are rebuilt on each call. Hide is placed before the caller's
    /// action, so that action can open a new message. Cancel is shown only when a cancel action is
    /// given.
    /// </summary>
    public void Show(string _message, UnityAction _submitAction, bool _allowHideSubmit = true, UnityAction _cancelAction = null)
    {
        panel.SetActive(true);
        message_txt.text = _message;
        submit_btn.onClick.RemoveAllListeners();
        if (_allowHideSubmit)
            submit_btn.onClick.AddListener(Hide);
        submit_btn.onClick.AddListener(_submitAction);
        if (_cancelAction != null)
        {
            cancel_btn.gameObject.SetActive(true);
            cancel_btn.onClick.RemoveAllListeners();
            cancel_btn.onClick.AddListener(Hide);
            cancel_btn.onClick.AddListener(_cancelAction);

        }
        else
            cancel_btn.gameObject.SetActive(false);
    }

    public void Hide()
    {
        panel.SetActive(false);
    }
}
