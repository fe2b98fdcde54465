/*
 * Plays sound effects by category through a pool of AudioSources, and sets Audio Mixer volumes.
 * Init builds one AudioPlayer per category in Data. Each player owns a GameObject holding
 * Data.maxPlay AudioSources routed to that category's mixer group. A sound is addressed by one
 * int, category × 1000 + item. Play and Stop split that int and hand the item index to the
 * category's player. The player copies name, volume, pitch, a clip and loop from the Sound onto a
 * source that is not playing.
 */
using UnityEngine.Audio;
using UnityEngine;
using Dalsaza.Helper.Singleton;
namespace Dalsaza.Client.Sound
{
    public class SoundController : Singleton<SoundController>
    {
        /// <summary>
        /// A named group of sounds sharing one mixer group. Its position in Data.categories is the
        /// category number used in sound ids.
        /// </summary>
        [System.Serializable]
        public class SoundCategory
        {
            public string name;
            public AudioMixerGroup mixer;
            [HideInInspector]
            public int length;
            [NonReorderable]
            public Sound[] sounds;
            /// <summary>
            /// Caches sounds.Length and runs Init on each Sound. Sound.clip depends on the length
            /// that Sound.Init sets.
            /// </summary>
            public void Init()
            {
                length = sounds.Length;
                for (int i = 0; i < length; i++)
                {
                    sounds[i].Init();
                }
            }
        }
        [System.Serializable]
        public class Sound
        {
            public string name;
            /// <summary>
            /// Picks one clip at random on every read. The int Random.Range excludes its upper
            /// bound, so with length 3 the result is clips[0], clips[1] or clips[2].
            /// </summary>
            public AudioClip clip
            {
                get
                {
                    return clips[Random.Range(0, length)];
                }
            }
            public bool loop;
            [Range(0, 1)]
            public float volume = 1;
            [Range(1, 3)]
            public float pitch = 1;
            [HideInInspector]
            public int length;
            public AudioClip[] clips;
            public void Init()
            {
                length = clips.Length;
            }
        }
        /// <summary>
        /// Holds the source pool for one category. Its name is the category name, which SetVolume
        /// also uses as the mixer parameter name.
        /// </summary>
        [System.Serializable]
        public class AudioPlayer
        {
            public string name;
            public AudioMixerGroup mixer;
            public SoundCategory category;
            public AudioSource[] audioSources;
            int length;
            GameObject gameObject;

            public AudioSource audioSource;
            /// <summary>
            /// Scans in array order and returns the first source that is not playing, or null when
            /// all of them are busy.
            /// </summary>
            public AudioSource audioSourceEmpety
            {
                get
                {
                    for (int i = 0; i < length; i++)
                    {
                        if (!audioSources[i].isPlaying)
                        {
                            return audioSources[i];
                        }
                    }
                    return null;
                }
            }

            /// <summary>
            /// Creates a child GameObject under _parent and adds _max AudioSources to it. Each
            /// source outputs to the category's mixer group.
            /// </summary>
            public void Init(SoundCategory _category, int _max, Transform _parent)
            {
                mixer = _category.mixer;
                length = _max;
                category = _category;
                gameObject = new GameObject();
                gameObject.transform.parent = _parent;
                name = gameObject.name = category.name;
                audioSources = new AudioSource[length];
                for (int i = 0; i < length; i++)
                {
                    audioSources[i] = gameObject.AddComponent<AudioSource>();
                    audioSources[i].outputAudioMixerGroup = category.mixer;
                }
            }

            /// <summary>
            /// Takes the first free source; with none free, the sound is skipped.
            /// </summary>
            public void Play(int _index, float _pitch = -1)
            {
                // The property is read twice, once to test and once to take. Each read scans the
                // sources again.
                if (audioSourceEmpety == null)
                    return;
                audioSource = audioSourceEmpety;
                audioSource.playOnAwake = false;
                audioSource.name = category.sounds[_index].name;
                audioSource.volume = category.sounds[_index].volume;
                // -1 means no pitch was given, so the Sound's own pitch is used.
                if (_pitch != -1)
                    audioSource.pitch = _pitch;
                else
                    audioSource.pitch = category.sounds[_index].pitch;
                audioSource.clip = category.sounds[_index].clip;
                audioSource.loop = category.sounds[_index].loop;
                audioSource.Play();
            }
            public void Stop(int _index)
            {
                for (int i = 0; i < length; i++)
                {
                    // Matches by clip: all sources of a category share one object and so one name.
                    if (System.Array.IndexOf(category.sounds[_index].clips, audioSources[i].clip) >= 0)
                    {
                        audioSources[i].Stop();
                    }
                }
            }
            /// <summary>
            /// Reroutes every source in this player to the new group and keeps it as the player's
            /// mixer.
            /// </summary>
            public void SetMixer(AudioMixerGroup _mixer)
            {
                mixer = _mixer;
                for (int i = 0; i < length; i++)
                {
                    audioSources[i].outputAudioMixerGroup = mixer;
                }
            }
            /// <summary>
            /// Writes the value to the exposed parameter named after the category on that group's
            /// AudioMixer.
            /// </summary>
            public void SetVolume(float _Volume)
            {
                mixer.audioMixer.SetFloat(name, _Volume);
            }
        }

        public AudioMixer mainMixer;
        public SoundData Data;
        public AudioPlayer[] players;
        [HideInInspector]
        public int length;
        public int indexCategory;
        public int indexItem;

        /// <summary>
        /// Init runs here, so Data must be assigned before the object wakes. DontDestroyOnLoad
        /// keeps the pools across scene loads.
        /// </summary>
        public virtual void Awake()
        {
            base.Awake();
            DontDestroyOnLoad(this);
            Init();
        }
        public void Start()
        {
        }
        public void Update()
        {
            // Keys A, S and D set the master level to 0, 1 and 1.25, which become -80, 0 and 20 on
            // the mixer.
            if (Input.GetKeyDown(KeyCode.A))
            {
                SetVolumeMaster(0);
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                SetVolumeMaster(1);
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                SetVolumeMaster(1.25f);
            }
        }
        /// <summary>
        /// Creates one player per category, in Data.categories order. Each gets Data.maxPlay
        /// sources under this transform.
        /// </summary>
        public void Init()
        {
            length = Data.categories.Length;
            players = new AudioPlayer[length];
            for (int i = 0; i < length; i++)
            {
                players[i] = new AudioPlayer();
                players[i].Init(Data.categories[i], Data.maxPlay, transform);
            }
        }

        public void Play(System.Enum _index)
        {
            // The enum's hash code stands in for its int value. For example, 2005 splits into
            // category 2 and item 5.
            int indexNumber = _index.GetHashCode();
            indexCategory = indexNumber / 1000;
            indexItem = indexNumber % 1000;
            players[indexCategory].Play(indexItem);
        }
        public void Play(int _index)
        {
            indexCategory = _index / 1000;
            indexItem = _index % 1000;
            players[indexCategory].Play(indexItem);
        }
        public void Play(int _index, float _pitch)
        {
            indexCategory = _index / 1000;
            indexItem = _index % 1000;
            players[indexCategory].Play(indexItem, _pitch);
        }
        public void Stop(int _index)
        {
            indexCategory = _index / 1000;
            indexItem = _index % 1000;
            players[indexCategory].Stop(indexItem);
        }

        /// <summary>
        /// Casts the enum to a players index, so the Category order has to match Data.categories.
        /// </summary>
        public void SetMixer(SpecialData.Sound.Category _category, AudioMixerGroup _mixer)
        {
            players[(int)_category].SetMixer(_mixer);
        }

        public void SetVolumeMaster(float _volume = 0)
        {
            // Maps 0 to -80, 1 to 0 and 1.25 to 20 before the value is sent to the mixer's
            // "Master" parameter.
            _volume = _volume * 80 - 80;
            print("Set Volume_" + _volume);
            mainMixer.SetFloat("Master", _volume);
        }

        public void MuteMasterMixer()
        {
            SetVolumeMaster(0);
        }

        public void UnMuteMasterMixer()
        {
            SetVolumeMaster(1);
        }
        /// <summary>
        /// The value goes to the category mixer parameter unchanged. Mute uses -80 and unmute uses
        /// 0.
        /// </summary>
        public void SetVolumeCategoryMixer(SpecialData.Sound.Category _category, int _volume = 0)
        {
            players[(int)_category].SetVolume(_volume);
        }

        public void MuteCategoryMixer(SpecialData.Sound.Category _category)
        {
            SetVolumeCategoryMixer(_category, -80);
        }

        public void UnMuteCategoryMixer(SpecialData.Sound.Category _category)
        {
            SetVolumeCategoryMixer(_category, 0);
        }


    }
}
