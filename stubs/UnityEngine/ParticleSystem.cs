// Stand-in for the engine's UnityEngine.ParticleSystem (not the engine's code): it keeps whether it plays; nothing
// is emitted or drawn.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;

        public bool isPlaying => playing;

        /// <summary>Starts this system and, with withChildren, the systems on the objects under it.</summary>
        public void Play(bool withChildren = true)
        {
            if (!withChildren) { playing = true; return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = true;
        }
    }
}
