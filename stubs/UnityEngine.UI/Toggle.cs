// Stand-in for the engine's UnityEngine.UI.Toggle (not the engine's code): isOn, onValueChanged and a host-callable click.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn = true;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get => m_OnValueChanged ??= new ToggleEvent();
            set => m_OnValueChanged = value;
        }

        /// <summary>Setting a different value fires onValueChanged with it; the same value fires nothing.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// For the host: a tap on the toggle. Flips isOn only while the toggle is interactable,
        /// enabled and on an active object; returns whether it flipped.
        /// </summary>
        public bool Click()
        {
            if (!IsInteractable()) return false;
            isOn = !isOn;
            return true;
        }
    }
}
