// Stand-in for the engine's UnityEngine.Events.UnityEventBase, UnityEvent and UnityEvent<T0> (not the engine's code): only what the game's scripts and the host call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// What every event offers the host: the listeners the scene wired ("persistent") can be
    /// listed. Persistent listeners are kept in a serialized list, so Instantiate copies them;
    /// listeners added in code live in a non-serialized list and are not copied.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        public abstract int GetPersistentEventCount();
        public abstract void RemoveAllListeners();

        /// <summary>The listener's target when it is an engine Object (null otherwise or out of range).</summary>
        public abstract UnityEngine.Object GetPersistentTarget(int index);

        /// <summary>The listener's method name ("" out of range).</summary>
        public abstract string GetPersistentMethodName(int index);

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

        protected static UnityEngine.Object TargetAt<TDelegate>(List<TDelegate> list, int index) where TDelegate : Delegate
        {
            if (list == null || index < 0 || index >= list.Count || list[index] == null) return null;
            return list[index].Target as UnityEngine.Object;
        }

        protected static string MethodNameAt<TDelegate>(List<TDelegate> list, int index) where TDelegate : Delegate
        {
            if (list == null || index < 0 || index >= list.Count || list[index] == null) return "";
            return list[index].Method.Name;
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

        /// <summary>Removes every runtime listener equal to the call (same target and method).</summary>
        public void RemoveListener(UnityAction call)
        {
            Runtime.RemoveAll(c => Equals(c, call));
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

        public override int GetPersistentEventCount() => Persistent.Count;
        public override UnityEngine.Object GetPersistentTarget(int index) => TargetAt(Persistent, index);
        public override string GetPersistentMethodName(int index) => MethodNameAt(Persistent, index);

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

        /// <summary>Removes every runtime listener equal to the call (same target and method).</summary>
        public void RemoveListener(UnityAction<T0> call)
        {
            Runtime.RemoveAll(c => Equals(c, call));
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

        public override int GetPersistentEventCount() => Persistent.Count;
        public override UnityEngine.Object GetPersistentTarget(int index) => TargetAt(Persistent, index);
        public override string GetPersistentMethodName(int index) => MethodNameAt(Persistent, index);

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
