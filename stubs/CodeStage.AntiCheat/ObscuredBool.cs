// Stand-in for the Anti-Cheat Toolkit's ObscuredBool (not the toolkit's code): only what the game's scripts call.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// A bool kept as 0 or 1 XORed with its own key; the default (both 0) reads as false.
    /// </summary>
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        [SerializeField] private int hiddenValue;
        [SerializeField] private int key;

        public ObscuredBool(bool value)
        {
            key = ObscuredKey.Next();
            hiddenValue = (value ? 1 : 0) ^ key;
        }

        private bool Value { get { return (hiddenValue ^ key) != 0; } }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.Value; }

        public bool Equals(ObscuredBool other) { return Value == other.Value; }
        public override bool Equals(object obj) { return obj is ObscuredBool other && Equals(other); }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
    }
}
