// Stand-in for the engine's UnityEngine.Events.UnityEventBase, UnityEvent and UnityEvent<T0> (not the engine's code): only what the game's scripts and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// What every event shares. Persistent listeners (wired by the scene) are kept in a serialized
    /// list, so Instantiate copies them; listeners added in code live in a non-serialized list and
    /// are not copied.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();

        /// <summary>
        /// A call is skipped when its target is an engine Object that has been destroyed;
        /// static methods and plain objects are always called.
        /// </summary>
        protected static bool AllowInvoke(Delegate call)
        {
            if (call == null) return false;
            object target = call.Target;
            if (target is UnityEngine.Object unityObject)
                return unityObject != null;
            return true;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [SerializeField] private List<UnityAction> m_PersistentCalls = new List<UnityAction>();
        [NonSerialized] private List<UnityAction> m_RuntimeCalls = new List<UnityAction>();

        private List<UnityAction> Persistent => m_PersistentCalls ??= new List<UnityAction>();
        private List<UnityAction> Runtime => m_RuntimeCalls ??= new List<UnityAction>();

        public UnityEvent() { }

        public void AddListener(UnityAction call)
        {
            Runtime.Add(call);
        }

        public override void RemoveAllListeners()
        {
            Runtime.Clear();
        }

        /// <summary>For the host: wires a listener as the scene would. It survives RemoveAllListeners.</summary>
        public void AddPersistentListener(UnityAction call)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            Persistent.Add(call);
        }

        /// <summary>
        /// Calls the persistent listeners, then the runtime ones, as they stood when Invoke began.
        /// </summary>
        public void Invoke()
        {
            var calls = new List<UnityAction>(Persistent);
            calls.AddRange(Runtime);
            foreach (var call in calls)
            {
                if (AllowInvoke(call))
                    call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [SerializeField] private List<UnityAction<T0>> m_PersistentCalls = new List<UnityAction<T0>>();
        [NonSerialized] private List<UnityAction<T0>> m_RuntimeCalls = new List<UnityAction<T0>>();

        private List<UnityAction<T0>> Persistent => m_PersistentCalls ??= new List<UnityAction<T0>>();
        private List<UnityAction<T0>> Runtime => m_RuntimeCalls ??= new List<UnityAction<T0>>();

        public UnityEvent() { }

        public void AddListener(UnityAction<T0> call)
        {
            Runtime.Add(call);
        }

        public override void RemoveAllListeners()
        {
            Runtime.Clear();
        }

        /// <summary>For the host: wires a listener as the scene would. It survives RemoveAllListeners.</summary>
        public void AddPersistentListener(UnityAction<T0> call)
        {
            if (call == null) throw new ArgumentNullException(nameof(call));
            Persistent.Add(call);
        }

        /// <summary>
        /// Calls the persistent listeners, then the runtime ones, as they stood when Invoke began.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            var calls = new List<UnityAction<T0>>(Persistent);
            calls.AddRange(Runtime);
            foreach (var call in calls)
            {
                if (AllowInvoke(call))
                    call(arg0);
            }
        }
    }
}
