// Stand-in for the engine's UnityEngine.Audio.AudioMixer (not the engine's code): named float parameters kept; no sound is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [SerializeField] private List<string> m_ParameterNames = new List<string>();
        [SerializeField] private List<float> m_ParameterValues = new List<float>();

        public AudioMixer() { }

        public AudioMixer(string name)
        {
            this.name = name ?? "";
        }

        /// <summary>Sets the named parameter (every name is taken as exposed); returns true.</summary>
        public bool SetFloat(string name, float value)
        {
            if (name == null) return false;
            int i = m_ParameterNames.IndexOf(name);
            if (i < 0)
            {
                m_ParameterNames.Add(name);
                m_ParameterValues.Add(value);
            }
            else
            {
                m_ParameterValues[i] = value;
            }
            return true;
        }

        /// <summary>Gives the named parameter's last set value; false (and 0) if it was never set.</summary>
        public bool GetFloat(string name, out float value)
        {
            int i = name == null ? -1 : m_ParameterNames.IndexOf(name);
            value = i < 0 ? 0f : m_ParameterValues[i];
            return i >= 0;
        }
    }
}
