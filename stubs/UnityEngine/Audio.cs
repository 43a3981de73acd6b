// Stand-in for Unity 4 UnityEngine: Audio
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get { return null; } }
        public bool isPlaying { get { return false; } }
        public bool loop { get { return false; } }
        public float volume { get { return 0f; } set { } }
        public void Play() { }
        public void Stop() { }
    }
    public class AudioClip : Object
    {
        public float length { get { return 0f; } }
    }
}
