// Stand-in for Unity 4 UnityEngine: Animation
using System;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public AnimationClip clip { get { return null; } }
        public bool isPlaying { get { return false; } }
        public AnimationState this[string name] { get { return null; } }
        public bool Play() { return false; }
        public bool Play(string animation) { return false; }
        public void CrossFade(string animation) { }
        public void CrossFade(string animation, float fadeLength) { }
        public bool IsPlaying(string name) { return false; }
        public void Stop() { }
        public void Sample() { }
    }
    public class AnimationState
    {
        public float time { get { return 0f; } set { } }
        public float speed { get { return 0f; } set { } }
        public float length { get { return 0f; } }
        public float normalizedTime { get { return 0f; } }
    }
    public class AnimationClip : Object { }
}
