/*
 * Adds a looping sound to the fire base component. The loop is built in Awake from the base's
 * audio source and start and stop times, then advanced every Update. It is played in Start and
 * stopped before the base Stop runs. A very large Duration is set after base.Awake.
 */
using UnityEngine;

namespace DigitalRuby.PyroParticles
{
    /// <summary>
    /// A base component for fire particle systems that run constantly
    /// </summary>
    public class FireConstantBaseScript : FireBaseScript
    {
        [HideInInspector]
        public LoopingAudioSource LoopingAudioSource;

        protected override void Awake()
        {
            base.Awake();

            LoopingAudioSource = new LoopingAudioSource(this, AudioSource, StartTime, StopTime);
            Duration = 1000000000.0f;
        }

        protected override void Update()
        {
            base.Update();

            LoopingAudioSource.Update();
        }

        protected override void Start()
        {
            base.Start();

            LoopingAudioSource.Play();
        }

        public override void Stop()
        {
            LoopingAudioSource.Stop();
            base.Stop();
        }
    }

}
