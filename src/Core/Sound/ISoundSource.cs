using System;
using Core.Pool;
using UnityEngine;

namespace Core.Sound
{
    /// <summary>
    /// Sources are pooled. onComplete hands the source back, so the caller can return it to the
    /// pool.
    /// </summary>
    public interface ISoundSource : IPoolable
    {
        AudioChannel Channel { get; }

        void Play(AudioClip clip, AudioChannel channel, float volume = 1f, float delay = 0f, bool loop = false, Action<ISoundSource> onComplete = null);

        /// <summary>
        /// Stops the sound if it is already playing.
        /// </summary>
        void ForceStop();

        void SetVolume(float volumeValue);
    }
}
