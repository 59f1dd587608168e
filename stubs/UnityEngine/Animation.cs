// Stand-in for the Unity engine (UnityEngine): legacy Animation with its clips, curves and states,
// and ParticleSystem life. Nothing moves or is drawn; states play by game time against clip length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    public class AnimationCurve
    {
        // Sorted by time.
        readonly List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get { return keyList.ToArray(); }
            set
            {
                keyList.Clear();
                if (value != null) foreach (Keyframe key in value) AddKey(key);
            }
        }

        public int length { get { return keyList.Count; } }

        public Keyframe this[int index] { get { return keyList[index]; } }

        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }

        // The key's index, or -1 when a key at that time exists already.
        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < keyList.Count && keyList[index].time < key.time) index++;
            if (index < keyList.Count && keyList[index].time == key.time) return -1;
            keyList.Insert(index, key);
            return index;
        }

        // Linear between keys, the end values before the first and after the last key.
        public float Evaluate(float time)
        {
            if (keyList.Count == 0) return 0f;
            if (time <= keyList[0].time) return keyList[0].value;
            Keyframe last = keyList[keyList.Count - 1];
            if (time >= last.time) return last.value;
            int i = 1;
            while (keyList[i].time < time) i++;
            Keyframe a = keyList[i - 1], b = keyList[i];
            return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
        }
    }

    public sealed class AnimationClip : Object
    {
        sealed class Binding
        {
            internal string path;
            internal Type type;
            internal string property;
            internal AnimationCurve curve;
        }

        readonly List<Binding> curves = new List<Binding>();

        public WrapMode wrapMode;
        public bool legacy;
        public float frameRate = 60f;

        // The latest key time over the clip's curves.
        public float length
        {
            get
            {
                float latest = 0f;
                foreach (Binding b in curves)
                    if (b.curve.length > 0) latest = Math.Max(latest, b.curve[b.curve.length - 1].time);
                return latest;
            }
        }

        // A null curve removes the one bound to that path, type and property.
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
            if (curve != null) curves.Add(new Binding { path = relativePath, type = type, property = propertyName, curve = curve });
        }

        public void ClearCurves() { curves.Clear(); }

        // Flips the sign of rotation keys so that each quaternion lies on the same side as the one
        // before it, where a path has all four localRotation curves with matching keys.
        public void EnsureQuaternionContinuity()
        {
            foreach (Binding w in curves)
            {
                if (w.property != "localRotation.w") continue;
                AnimationCurve[] q = { Find(w, "x"), Find(w, "y"), Find(w, "z"), w.curve };
                if (Array.Exists(q, c => c == null || c.length != w.curve.length)) continue;
                Keyframe[][] keys = Array.ConvertAll(q, c => c.keys);
                for (int i = 1; i < keys[3].Length; i++)
                {
                    float dot = 0f;
                    for (int c = 0; c < 4; c++) dot += keys[c][i - 1].value * keys[c][i].value;
                    if (dot >= 0f) continue;
                    for (int c = 0; c < 4; c++)
                        keys[c][i] = new Keyframe(keys[c][i].time, -keys[c][i].value, -keys[c][i].inTangent, -keys[c][i].outTangent);
                }
                for (int c = 0; c < 4; c++) q[c].keys = keys[c];
            }
        }

        AnimationCurve Find(Binding w, string axis)
        {
            Binding found = curves.Find(b => b.path == w.path && b.type == w.type && b.property == "localRotation." + axis);
            return found == null ? null : found.curve;
        }
    }

    public sealed class AnimationState
    {
        internal Animation owner;
        bool playing;
        // The state's time at startGameTime, and the game time from which it runs on.
        float baseTime;
        float startGameTime;
        float playSpeed = 1f;

        public string name;
        public AnimationClip clip;
        public WrapMode wrapMode;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.clip = clip;
            this.name = name;
            wrapMode = clip.wrapMode;
        }

        float RunTime { get { return baseTime + (Time.time - startGameTime) * playSpeed; } }

        WrapMode EffectiveWrapMode
        {
            get
            {
                WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
                return mode == WrapMode.Default ? WrapMode.Once : mode;
            }
        }

        // Once and Clamp stop at the clip's end; Loop, PingPong and ClampForever play until stopped.
        bool Finished
        {
            get
            {
                WrapMode mode = EffectiveWrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return false;
                return playSpeed >= 0f ? RunTime >= length : RunTime <= 0f;
            }
        }

        internal bool IsPlaying { get { return playing && !Finished; } }

        public float length { get { return clip != null ? clip.length : 0f; } }

        // Seconds since the state started, in game time; back to 0 once it has stopped.
        public float time
        {
            get { return IsPlaying ? RunTime : (playing ? 0f : baseTime); }
            set
            {
                if (playing && Finished) playing = false;
                baseTime = value;
                startGameTime = Time.time;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        public float speed
        {
            get { return playSpeed; }
            set
            {
                baseTime = RunTime;
                startGameTime = Time.time;
                playSpeed = value;
            }
        }

        // Enabling plays on from the current time; disabling halts the state where it is.
        public bool enabled
        {
            get { return IsPlaying; }
            set
            {
                if (value == IsPlaying) return;
                if (value) Run(time);
                else
                {
                    baseTime = time;
                    playing = false;
                }
            }
        }

        internal void Run(float from)
        {
            baseTime = from;
            startGameTime = Time.time;
            playing = true;
        }

        internal void Rewind()
        {
            playing = false;
            baseTime = 0f;
        }

        internal AnimationState CopyFor(Animation animation)
        {
            AnimationState copy = new AnimationState(animation, clip, name);
            copy.wrapMode = wrapMode;
            copy.playSpeed = playSpeed;
            return copy;
        }
    }

    public sealed class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;

        public WrapMode wrapMode;
        public bool playAutomatically = true;

        // The default clip, which Play() plays.
        public AnimationClip clip
        {
            get { return defaultClip; }
            set { defaultClip = value; }
        }

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

        // A clip under a name already used replaces that state's clip.
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) throw new NullReferenceException("The clip to add is null.");
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(this, clip, newName));
        }

        public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state != null ? state.clip : null;
        }

        public int GetClipCount() { return states.Count; }

        public bool isPlaying { get { return states.Exists(s => s.IsPlaying); } }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.IsPlaying;
        }

        public bool Play()
        {
            if (defaultClip == null) return false;
            AnimationState state = states.Find(s => s.clip == defaultClip);
            if (state == null)
            {
                AddClip(defaultClip, defaultClip.name);
                state = this[defaultClip.name];
            }
            return Play(state);
        }

        // The other states stop; a state already playing goes on without rewinding.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            return Play(state);
        }

        bool Play(AnimationState state)
        {
            foreach (AnimationState other in states)
                if (other != state) other.Rewind();
            if (!state.IsPlaying) state.Run(0f);
            return true;
        }

        // No blending in this stand-in: it plays the state as Play does.
        public void CrossFade(string animation) { Play(animation); }

        public void Stop()
        {
            foreach (AnimationState state in states) state.Rewind();
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (state != null) state.Rewind();
        }

        internal override void EngineActivated()
        {
            if (playAutomatically && defaultClip != null && enabledFlag) Play();
        }

        // The copy gets states of its own, on the same clips, not playing.
        internal override void CopyEngineState(Object source, Cloner cloner)
        {
            states = ((Animation)source).states.ConvertAll(s => s.CopyFor(this));
        }
    }

    public sealed class ParticleSystem : Component
    {
        bool playing;
        float playTime;
        // After Stop: the game time at which the last particle dies.
        float deathTime = float.NegativeInfinity;

        public float duration = 5f;
        public bool loop = true;
        public float startLifetime = 5f;
        public bool playOnAwake = true;

        public bool isPlaying { get { return playing && AliveSelf; } }

        bool AliveSelf
        {
            get
            {
                if (playing) return loop || Time.time - playTime < duration + startLifetime;
                return Time.time < deathTime;
            }
        }

        public void Play()
        {
            if (isPlaying) return;
            playing = true;
            playTime = Time.time;
        }

        // Emission ends; the particles out live on for startLifetime.
        public void Stop()
        {
            if (!playing) return;
            playing = false;
            float emissionEnd = loop ? Time.time : Math.Min(Time.time, playTime + duration);
            deathTime = emissionEnd + startLifetime;
        }

        public bool IsAlive() { return IsAlive(true); }

        public bool IsAlive(bool withChildren)
        {
            if (AliveSelf) return true;
            if (!withChildren) return false;
            foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
                if (child != this && child.AliveSelf) return true;
            return false;
        }

        internal override void EngineActivated()
        {
            if (playOnAwake) Play();
        }

        // A copy starts unplayed; play on awake starts it when it becomes active.
        internal override void CopyEngineState(Object source, Cloner cloner)
        {
            playing = false;
            deathTime = float.NegativeInfinity;
        }
    }
}
