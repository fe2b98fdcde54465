// Stand-in for the engine's coroutines and yield instructions (not the engine's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected set; }
        protected void Complete() { isDone = true; }
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float waitUntil;
        int frameStarted;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal void Stop() { done = true; stack.Clear(); owner.coroutines.Remove(this); }

        /// <summary>Resumes when what it waits for is over; phase is "update" or "end".</summary>
        internal void Tick(string phase)
        {
            if (done || (phase == "update" && Time.frameCount == frameStarted)) return;
            switch (waitingFor)
            {
                // Here the end of the frame comes right after LateUpdate, as there is no
                // rendering, whereas Unity resumes WaitForEndOfFrame only after the frame has been
                // rendered.
                case WaitForEndOfFrame _: if (phase != "end") return; break;
                case WaitForSeconds _: if (phase != "update" || Time.time < waitUntil) return; break;
                case Coroutine c: if (phase != "update" || !c.done) return; break;
                case AsyncOperation op: if (phase != "update" || !op.isDone) return; break;
                case CustomYieldInstruction y: if (phase != "update" || y.keepWaiting) return; break;
                default: if (phase != "update") return; break;
            }
            Step();
        }

        internal void Step()
        {
            waitingFor = null;
            while (!done && stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e.ToString()); Stop(); return; }
                if (!more) { stack.Pop(); continue; }
                var current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (current is CustomYieldInstruction y && !y.keepWaiting) continue;
                waitingFor = current;
                frameStarted = Time.frameCount;
                if (current is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
            if (!done) Stop();
        }
    }
}
