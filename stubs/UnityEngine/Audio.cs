// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource. Nothing is heard; a source
// plays by game time against its clip's length.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        int sampleCount;
        int channelCount;
        int sampleRate;

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            return new AudioClip { name = name, sampleCount = lengthSamples, channelCount = channels, sampleRate = frequency };
        }

        public float length { get { return sampleRate > 0 ? (float)sampleCount / sampleRate : 0f; } }
        public int samples { get { return sampleCount; } }
        public int channels { get { return channelCount; } }
        public int frequency { get { return sampleRate; } }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip audioClip;
        bool playing;
        bool paused;
        // Game time at which the clip's position was 0, while playing; the position while paused.
        float startTime;
        float pausedPosition;

        public bool loop;
        public bool mute;
        public float volume = 1f;
        public bool playOnAwake = true;

        public AudioClip clip
        {
            get { return audioClip; }
            set { audioClip = value; }
        }

        float Elapsed { get { return Time.time - startTime; } }

        public bool isPlaying
        {
            get { return playing && audioClip != null && (loop || Elapsed < audioClip.length); }
        }

        // The position in the clip, in seconds: 0 when stopped or at the end of a clip that does not loop.
        public float time
        {
            get
            {
                if (paused) return pausedPosition;
                if (!isPlaying) return 0f;
                float length = audioClip.length;
                return loop && length > 0f ? Elapsed % length : Elapsed;
            }
            set
            {
                if (paused) pausedPosition = value;
                else startTime = Time.time - value;
            }
        }

        public void Play()
        {
            if (!enabledFlag || !gameObject.IsLive)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
            paused = false;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            pausedPosition = time;
            playing = false;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            playing = true;
            startTime = Time.time - pausedPosition;
        }

        internal override void EngineActivated()
        {
            if (playOnAwake && audioClip != null && enabledFlag) Play();
        }

        // A copy starts silent; play on awake starts it when it becomes active.
        internal override void CopyEngineState(Object source, Cloner cloner)
        {
            playing = false;
            paused = false;
        }
    }
}
