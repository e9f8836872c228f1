// Stand-in for the PyroParticles effects package (not the package): the effect's timing and its
// looping sound.
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    public interface ICollisionHandler
    {
        void HandleCollision(GameObject obj, Collision c);
    }

    public class FireBaseScript : MonoBehaviour
    {
        public AudioSource AudioSource;
        public float StartTime = 1f;
        public float StopTime = 1f;
        public float Duration = 2f;
        bool stopping;
        float elapsed;

        protected virtual void Awake()
        {
            AudioSource = GetComponent<AudioSource>();
        }

        protected virtual void Start()
        {
        }

        /// <summary>Stops the effect once Duration has passed.</summary>
        protected virtual void Update()
        {
            elapsed += Time.deltaTime;
            if (!stopping && elapsed >= Duration)
                Stop();
        }

        public virtual void Stop()
        {
            stopping = true;
        }
    }

    /// <summary>Plays its source looping, fading in over the start time; Stop fades it out over
    /// the stop time, then stops it.</summary>
    public class LoopingAudioSource
    {
        readonly AudioSource AudioSource;
        readonly float startTime, stopTime;
        bool stopping;

        public LoopingAudioSource(MonoBehaviour script, AudioSource audioSource, float startTime, float stopTime)
        {
            AudioSource = audioSource;
            this.startTime = startTime;
            this.stopTime = stopTime;
        }

        public void Play()
        {
            stopping = false;
            AudioSource.loop = true;
            AudioSource.volume = 0f;
            AudioSource.Play();
        }

        public void Stop()
        {
            stopping = true;
        }

        public void Update()
        {
            if (!AudioSource.isPlaying)
                return;
            if (stopping)
            {
                AudioSource.volume = Mathf.MoveTowards(AudioSource.volume, 0f, Time.deltaTime / stopTime);
                if (AudioSource.volume <= 0f)
                    AudioSource.Stop();
            }
            else
            {
                AudioSource.volume = Mathf.MoveTowards(AudioSource.volume, 1f, Time.deltaTime / startTime);
            }
        }
    }
}
