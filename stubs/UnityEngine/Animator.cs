// Stand-in for the engine's UnityEngine.Animator (not the engine's code): no clips, transitions or parameters; it keeps
// the state last played, so the host can read it.
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] string state = "";

        /// <summary>The name of the state last played; empty before any.</summary>
        public string currentStateName => state;

        public void Play(string stateName) => state = stateName ?? "";

        public void SetBool(string name, bool value) { }

        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
    }
}
