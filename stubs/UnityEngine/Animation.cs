// Stand-in for the Unity engine's Animation and Audio: named clips with a length that run with
// scaled time and stop at their end; audio sources that are "playing" while their clip's length
// runs. Nothing is moved or heard.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AnimationState
    {
        public string name;
        public float time, speed = 1, length;
        internal bool playing;

        public float normalizedTime
        {
            get { return length > 0 ? time / length : 0; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        // Plays the default clip when the object enters the scene (off unless a prefab sets it).
        public bool playAutomatically;
        List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            states.Add(new AnimationState { name = newName, length = clip.length });
            if (this.clip == null) this.clip = clip;
        }

        internal override void Cloned()
        {
            List<AnimationState> copies = new List<AnimationState>();
            foreach (AnimationState s in states) copies.Add(new AnimationState { name = s.name, length = s.length, speed = s.speed, time = s.time, playing = s.playing });
            states = copies;
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in states) if (s.name == name) return s;
                return null;
            }
        }

        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

        public bool isPlaying { get { return states.Exists(s => s.playing); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null) return false;
            foreach (AnimationState s in states) if (s != state && s.playing) { s.playing = false; s.time = 0; }
            state.playing = true;
            return true;
        }

        /// <summary>
        /// Switches to the clip at once, unlike Unity, which fades over 0.3 seconds by default.
        /// </summary>
        public void CrossFade(string name) { Play(name); }

        internal static void StepAll()
        {
            foreach (GameObject go in Scene.Live())
            {
                if (!go.activeInHierarchy) continue;
                Animation a = go.GetComponent<Animation>();
                if (!a || !a.enabled) continue;
                foreach (AnimationState s in a.states)
                {
                    if (!s.playing) continue;
                    s.time += Time.deltaTime * s.speed;
                    // A playing clip stops and rewinds at its end; there is no wrap mode, unlike
                    // Unity, where a looping clip plays on.
                    if ((s.speed >= 0 && s.time >= s.length) || (s.speed < 0 && s.time <= 0)) { s.playing = false; s.time = 0; }
                }
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, ignoreListenerVolume;
        [System.NonSerialized] float startedAt = -1, pausedAfter = -1;

        public bool isPlaying { get { return clip && startedAt >= 0 && pausedAfter < 0 && Time.realtimeSinceStartup - startedAt < clip.length; } }

        public void Play()
        {
            startedAt = Time.realtimeSinceStartup - (pausedAfter >= 0 ? pausedAfter : 0);
            pausedAfter = -1;
        }

        public void Pause()
        {
            if (isPlaying) pausedAfter = Time.realtimeSinceStartup - startedAt;
        }

        /// <summary>
        /// Plays nothing here, unlike Unity, which plays the clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }
}
