// Stands in for Unity's audio and video playback: nothing is decoded or heard; sources and players
// only keep their state and move on in the simulated time of the frame loop.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public static class AudioSettings
    {
        public static double dspTime => Engine.time;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true, loop, mute;
        public float volume = 1f, pitch = 1f, spatialBlend, time;
        public AudioMixerGroup outputAudioMixerGroup;
        public AudioClip lastOneShot;
        public bool isPlaying { get; private set; }
        double scheduled = -1;
        bool paused;

        public void Play()
        {
            isPlaying = true;
            paused = false;
            scheduled = -1;
        }

        public void PlayScheduled(double dspTime) => scheduled = dspTime;

        public void Pause()
        {
            paused |= isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        public void Stop()
        {
            isPlaying = paused = false;
            scheduled = -1;
            time = 0f;
        }

        /// <summary>
        /// Only records the clip, unlike Unity, which plays it without changing the source's clip.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) => lastOneShot = oneShot;

        internal override void Tick(float seconds)
        {
            // A scheduled play starts on the first frame at or after its time; Unity starts it at
            // that exact DSP time.
            if (scheduled >= 0 && AudioSettings.dspTime >= scheduled)
                Play();
            else if (isPlaying)
                time += seconds;

            if (isPlaying && clip != null && time >= clip.length)
            {
                if (loop)
                    time -= clip.length;
                else
                    Stop();
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}

namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { None }
    public enum VideoRenderMode { RenderTexture }

    public class VideoClip : Object
    {
        public double length;
    }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        public bool playOnAwake = true, waitForFirstFrame, skipOnDrop, isLooping;
        public VideoAudioOutputMode audioOutputMode;
        public VideoRenderMode renderMode;
        public RenderTexture targetTexture;
        public double time;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public double length => clip == null ? 0 : clip.length;
        bool preparing;

        // Never raised here: nothing is decoded.
        public event Action<VideoPlayer, string> errorReceived;

        public void Prepare() => preparing = true;

        public void Play()
        {
            Prepare();
            isPlaying = true;
        }

        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal override void Tick(float seconds)
        {
            if (!isPrepared)
            {
                isPrepared = preparing;
                return;
            }
            if (!isPlaying)
                return;

            time += seconds;
            if (length > 0 && time >= length)
            {
                if (isLooping)
                    time -= length;
                else
                    Stop();
            }
        }
    }
}
