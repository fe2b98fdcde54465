// Stand-in for the Anti-Cheat Toolkit's ObscuredFloat (not the toolkit's code): only what the game's scripts call.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// A float whose bits are kept XORed with its own key; the default (both 0) reads as 0.
    /// </summary>
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        [SerializeField] private int hiddenValue;
        [SerializeField] private int key;

        public ObscuredFloat(float value)
        {
            key = ObscuredKey.Next();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ key;
        }

        private float Value { get { return BitConverter.Int32BitsToSingle(hiddenValue ^ key); } }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.Value; }
        // Timer assigns its ObscuredInt period to an ObscuredFloat.
        public static implicit operator ObscuredFloat(ObscuredInt value) { return new ObscuredFloat((int)value); }

        public static ObscuredFloat operator ++(ObscuredFloat value) { return new ObscuredFloat(value.Value + 1); }
        public static ObscuredFloat operator --(ObscuredFloat value) { return new ObscuredFloat(value.Value - 1); }

        public bool Equals(ObscuredFloat other) { return Value.Equals(other.Value); }
        public override bool Equals(object obj) { return obj is ObscuredFloat other && Equals(other); }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
    }
}
