// Stand-in for the engine's UnityEngine.Audio.AudioMixerGroup (not the engine's code): a named group of a mixer.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        [SerializeField] private AudioMixer m_AudioMixer;

        public AudioMixerGroup() { }

        /// <summary>For the host: a group of the given mixer.</summary>
        public AudioMixerGroup(string name, AudioMixer audioMixer)
        {
            this.name = name ?? "";
            m_AudioMixer = audioMixer;
        }

        /// <summary>The mixer this group belongs to.</summary>
        public AudioMixer audioMixer => m_AudioMixer;
    }
}
