// Stand-in for UnityEngine's animation and audio components: Play marks a clip playing for its length on the simulated clock and its events reach the object's scripts at their times; nothing moves or sounds.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1f;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    // a named call to the object's scripts at a time into its clip
    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationState
    {
        internal float endsAt = float.NegativeInfinity, startedAt = float.NegativeInfinity;
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public WrapMode wrapMode = WrapMode.Default;
        public float length { get { return clip.length; } }
        internal bool playing { get { return Time.time < endsAt; } }
    }

    // the clips added to it, and every other clip name asked for with a length of one second
    public class Animation : Behaviour, IEnumerable
    {
        // each copy plays its own states
        [System.NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        [System.NonSerialized] float eventsUpTo;
        readonly List<AnimationClip> clips = new List<AnimationClip>();
        public WrapMode wrapMode = WrapMode.Default;
        public AnimationClip clip;

        public void AddClip(AnimationClip clip, string newName) { clip.name = newName; clips.Add(clip); }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s))
                    states[name] = s = new AnimationState { name = name, clip = clips.FirstOrDefault(c => c.name == name) ?? new AnimationClip { name = name }, wrapMode = wrapMode };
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
            s.startedAt = Time.time;
            bool loops = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong;
            s.endsAt = loops || s.speed == 0f ? float.PositiveInfinity : Time.time + s.length / System.Math.Abs(s.speed);
            return true;
        }
        public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }
        public void Stop() { foreach (var s in states.Values) s.endsAt = float.NegativeInfinity; }
        public void Stop(string name) { if (states.TryGetValue(name, out var s)) s.endsAt = float.NegativeInfinity; }
        public void Rewind() { foreach (var s in states.Values) s.time = 0f; }
        public void Sample() { }

        // the events whose time came since the last frame, of the clips that were playing then
        void Update()
        {
            float from = eventsUpTo;
            eventsUpTo = Time.time;
            foreach (var s in states.Values.ToList())
                foreach (var e in s.clip.events)
                {
                    float at = s.startedAt + e.time / System.Math.Abs(s.speed == 0f ? 1f : s.speed);
                    if (at > from && at <= Time.time && at <= s.endsAt) gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
                }
        }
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
