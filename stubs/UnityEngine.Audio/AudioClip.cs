// Stand-in for the engine's UnityEngine.AudioClip (not the engine's code): a blank clip with a name and a length; no samples.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] private float m_Length;

        /// <summary>For the host: makes a blank clip lasting the given seconds.</summary>
        public AudioClip(string name, float length)
        {
            if (length < 0f || float.IsNaN(length)) throw new ArgumentOutOfRangeException(nameof(length));
            this.name = name ?? "";
            m_Length = length;
        }

        /// <summary>Length in seconds.</summary>
        public float length => m_Length;
    }
}
