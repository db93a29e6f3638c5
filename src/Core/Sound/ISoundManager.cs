/*
 * Plays either an AudioClip or a SoundType on an AudioChannel, with optional delay, looping and a
 * completion callback. It also switches single channels on or off and holds an overall volume.
 * Dispose is declared directly here rather than through IDisposable.
 */
using System;
using UnityEngine;

namespace Core.Sound
{
    public interface ISoundManager
    {
        float TotalVolume { get; set; }

        void Play(AudioClip clip, AudioChannel channel = AudioChannel.None, float delay = 0f, bool loop = false, Action onCompleted = null);

        void Play(SoundType soundType, AudioChannel channel = AudioChannel.None, float delay = 0f, bool loop = false, Action onCompleted = null);

        void Dispose();

        void SetChannelStatus(AudioChannel channel, bool isEnabled);

        bool GetChannelStatus(AudioChannel channel);
    }
}
