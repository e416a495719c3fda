// Stand-in for UnityEngine's animation and audio components: Play marks a clip playing for its length on the simulated clock; nothing moves or sounds.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class AnimationState
    {
        internal float endsAt = float.NegativeInfinity;
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public WrapMode wrapMode = WrapMode.Default;
        public float length { get { return clip.length; } }
        internal bool playing { get { return Time.time < endsAt; } }
    }

    // every clip name asked for exists here with a length of one second
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public WrapMode wrapMode = WrapMode.Default;
        public AnimationClip clip;

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s))
                    states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name }, wrapMode = wrapMode };
                return s;
            }
        }
        public AnimationClip GetClip(string name) { return this[name].clip; }
        public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }

        public bool isPlaying { get { return states.Values.Any(s => s.playing); } }
        public bool IsPlaying(string name) { return states.TryGetValue(name, out var s) && s.playing; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name)
        {
            foreach (var other in states.Values) other.endsAt = float.NegativeInfinity;
            var s = this[name];
            s.time = 0f;
            bool loops = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong;
            s.endsAt = loops || s.speed == 0f ? float.PositiveInfinity : Time.time + s.length / System.Math.Abs(s.speed);
            return true;
        }
        public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }
        public void Stop() { foreach (var s in states.Values) s.endsAt = float.NegativeInfinity; }
        public void Stop(string name) { if (states.TryGetValue(name, out var s)) s.endsAt = float.NegativeInfinity; }
        public void Rewind() { foreach (var s in states.Values) s.time = 0f; }
        public void Sample() { }
    }

    public class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }
}
