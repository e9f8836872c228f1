// Stand-in for Unity's audio (not Unity itself): sources keep time in unscaled seconds, and the
// speakers print a line for each clip that starts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        /// <summary>Host hook: a clip of that many seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool playing, paused;
        float startedAt, pausedAt, oneShotUntil;

        /// <summary>Seconds played of the clip.</summary>
        public float time
        {
            get
            {
                float t = (paused ? pausedAt : Time.unscaledTime) - startedAt;
                return playing && clip ? (loop ? t % clip.length : Math.Min(t, clip.length)) : 0f;
            }
        }

        public bool isPlaying
        {
            get { return !paused && (playing && clip && (loop || Time.unscaledTime - startedAt < clip.length) || Time.unscaledTime < oneShotUntil); }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
            Speak(clip);
        }

        public void Pause()
        {
            if (paused)
                return;
            paused = true;
            pausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!paused)
                return;
            paused = false;
            startedAt += Time.unscaledTime - pausedAt;
        }

        public void Stop()
        {
            playing = paused = false;
            oneShotUntil = 0f;
        }

        /// <summary>
        /// volumeScale is ignored in this stub, unlike Unity, where it scales the volume of the
        /// one-shot clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            oneShotUntil = Math.Max(oneShotUntil, Time.unscaledTime + clip.length);
            Speak(clip);
        }

        void Speak(AudioClip c)
        {
            if (c)
                Console.WriteLine("  ♪ " + name + " plays " + c.name);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true is returned in this stub, unlike Unity, which returns false
        /// for a name that is not an exposed mixer parameter.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
