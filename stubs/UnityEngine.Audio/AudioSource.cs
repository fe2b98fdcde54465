// Stand-in for the engine's UnityEngine.AudioSource (not the engine's code): the play state of a clip in unscaled time; no sound is made.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : MonoBehaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;

        // Playback is not copied by Instantiate.
        [System.NonSerialized] private bool m_Started;
        [System.NonSerialized] private float m_StartTime;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }

        /// <summary>Kept within 0..1.</summary>
        public float volume { get => m_Volume; set => m_Volume = value < 0f ? 0f : value > 1f ? 1f : value; }

        /// <summary>Kept within -3..3; the clip plays for length / |pitch| seconds (forever at 0).</summary>
        public float pitch { get => m_Pitch; set => m_Pitch = value < -3f ? -3f : value > 3f ? 3f : value; }

        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public AudioMixerGroup outputAudioMixerGroup { get => m_OutputAudioMixerGroup; set => m_OutputAudioMixerGroup = value; }

        /// <summary>
        /// True from Play until the clip's length (at this pitch) has passed in unscaled time, unless
        /// it loops; false after Stop, or once the source is disabled or its object deactivated.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Started || m_Clip == null) return false;
                if (m_Loop) return true;
                float speed = System.Math.Abs(m_Pitch);
                if (speed == 0f) return true;
                return Time.unscaledTime - m_StartTime < m_Clip.length / speed;
            }
        }

        /// <summary>Starts the clip from its beginning. A disabled or inactive source, or one without a clip, plays nothing.</summary>
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (m_Clip == null) return;
            m_Started = true;
            m_StartTime = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Started = false;
        }

        // A source set to play on awake starts when it becomes active; disabling it stops it.
        private void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null) Play();
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
