// Stand-in for the engine's UnityEngine.Animator (not the engine's code): no clips or transitions; it keeps the state
// last played and its parameters (a trigger is a bool that stays set until reset), so the host can read them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] string state = "";
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>The name of the state last played; empty before any.</summary>
        public string currentStateName => state;

        public void Play(string stateName) => state = stateName ?? "";

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        public void SetTrigger(string name) => bools[name] = true;
        public void ResetTrigger(string name) => bools[name] = false;
    }
}
