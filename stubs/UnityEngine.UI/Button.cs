// Stand-in for the engine's UnityEngine.UI.Button (not the engine's code): onClick and a host-callable click.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick ??= new ButtonClickedEvent();
            set => m_OnClick = value;
        }

        /// <summary>
        /// For the host: a tap on the button. Fires onClick only while the button is interactable,
        /// enabled and on an active object; returns whether it fired.
        /// </summary>
        public bool Click()
        {
            if (!IsInteractable()) return false;
            onClick.Invoke();
            return true;
        }
    }
}
