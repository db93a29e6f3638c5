/*
 * Maps sound types to audio clips and audio channels to volumes, both filled in through the
 * inspector. Each lookup method builds its dictionary from the arrays on first use and reuses it
 * after that, so later edits to the arrays on the same instance are not seen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core.Sound
{
    [CreateAssetMenu(fileName = "SoundSettings", menuName = "GameSettings/SoundSettings")]
    public sealed class SoundSettings : ScriptableObject
    {
        [Serializable]
        private struct SoundTypeConfig
        {
            [SerializeField] 
            private SoundType _type;
            [SerializeField] 
            private AudioClip _audioClip;

            public AudioClip AudioClip => _audioClip;
            public SoundType Type => _type;
        }

        [Serializable]
        private struct AudioChannelConfig
        {
            [SerializeField] 
            private AudioChannel _channel;
            /// <summary>
            /// Stored as a whole percentage from 0 to 100, which Volume scales down, so 75 becomes
            /// 0.75.
            /// </summary>
            [Range(0, 100)]
            [SerializeField]
            private int _volume;

            public AudioChannel Channel => _channel;
            public float Volume => _volume * 0.01f;
        }
        
        [SerializeField]
        private AudioChannelConfig[] _channelConfigs;
        [SerializeField]
        private SoundTypeConfig[] _soundConfigs;

        private Dictionary<SoundType, AudioClip> _cachedSounds;
        private Dictionary<AudioChannel, float> _cachedChannels;

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a type that has no configured
        /// clip.
        /// </summary>
        public AudioClip GetAudioClip(SoundType type)
        {
            if (_cachedSounds == null)
            {
                CacheSounds();
            }
            
            return _cachedSounds[type];
        }

        public float GetChannelVolume(AudioChannel channel)
        {
            if (_cachedChannels == null)
            {
                CacheChannels();
            }
            
            return _cachedChannels[channel];
        }

        private void CacheChannels()
        {
            Dictionary<AudioChannel, float> channels = new Dictionary<AudioChannel, float>();
            // Dictionary.Add throws on a channel listed twice. The cache then stays unset, so the
            // next call builds it again and throws again.
            foreach (AudioChannelConfig audioChannelConfig in _channelConfigs)
            {
                channels.Add(audioChannelConfig.Channel, audioChannelConfig.Volume);
            }
            
            _cachedChannels = channels;
        }

        private void CacheSounds()
        {
            Dictionary<SoundType, AudioClip> audioClips = new Dictionary<SoundType, AudioClip>();
            foreach (SoundTypeConfig soundTypeConfig in _soundConfigs)
            {
                audioClips.Add(soundTypeConfig.Type, soundTypeConfig.AudioClip);
            }
            
            _cachedSounds = audioClips;
        }
    }
}
