// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles; it holds the values set on
// it, and Play/Stop/Pause (with its child systems, as Unity does) set what isPlaying and isStopped
// read.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public float startSize = 1f;
        public float startRotation;
        public float duration = 5f;
        [NonSerialized] bool playing, paused;

        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing && !paused; } }

        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) { p.playing = true; p.paused = false; } }
        public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) { p.playing = false; p.paused = false; } }
        public void Pause(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) if (p.playing) { p.playing = false; p.paused = true; } }
        public void Clear(bool withChildren = true) { }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
