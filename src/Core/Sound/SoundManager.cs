/*
 * Plays audio clips through pooled sound sources and applies user settings (master volume and
 * per-channel on/off) saved as JSON in PlayerPrefs. Each Play pops a source, tracks it in
 * _activeSources and returns it to the pool on completion. Volume or channel changes are saved,
 * then pushed to every active source. Sources are GameObjects created on demand under a single
 * DontDestroyOnLoad root.
 */
using Core.Logging;
using Core.Pool;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Core.Sound
{
    public sealed class SoundManager : ISoundManager
    {
        /// <summary>
        /// Serialized with JsonUtility, so its data must stay in public fields of serializable
        /// types.
        /// </summary>
        [Serializable]
        private sealed class UserSoundSettings
        {
            public List<AudioChannelStatus> ChannelStatuses;
            public float Volume;

            /// <summary>
            /// The defaults cover Background, Ui and SFX only; a channel outside this list, such as
            /// Play's default None, takes the "Channel not exists" path in GetChannelVolume.
            /// </summary>
            public static UserSoundSettings GetDefault()
            {
                return new UserSoundSettings()
                {
                    ChannelStatuses = new List<AudioChannelStatus>()
                    {
                        new AudioChannelStatus(AudioChannel.Background, true),
                        new AudioChannelStatus(AudioChannel.Ui, true),
                        new AudioChannelStatus(AudioChannel.SFX, true),
                    },
                    Volume = 1f
                };
            }
        }
        
        [Serializable]
        private sealed class AudioChannelStatus
        {
            public AudioChannel Channel;
            public bool IsEnabled;

            public AudioChannelStatus(AudioChannel channel, bool isEnabled)
            {
                Channel = channel;
                IsEnabled = isEnabled;
            }
        }
        
        private const string SETTINGS_NAME = "sound_settings";
        
        private readonly SoundSettings _soundSettings;
        private readonly UnityPool<ISoundSource> _sourcesPool;
        private readonly List<ISoundSource> _activeSources = new List<ISoundSource>();
        
        private Transform _soundSourcesRoot;
        private UserSoundSettings _userSoundSettings;

        public SoundManager(SoundSettings settings)
        {
            _soundSettings = settings;
            // Starts empty, so sources are created on first use by GetAudioSource.
            _sourcesPool = new UnityPool<ISoundSource>(GetAudioSource, 0);
            
            LoadUserSoundSettings();
            ApplyAudioSettings();
        }

        private Transform SourcesRoot
        {
            get
            {
                // Unity's overloaded equality also treats a destroyed root as null, so the root is
                // recreated in that case.
                if (_soundSourcesRoot == null)
                {
                    var sourcesRoot = new GameObject("SoundSources");
                    UnityEngine.Object.DontDestroyOnLoad(sourcesRoot);
                    _soundSourcesRoot = sourcesRoot.transform;
                }

                return _soundSourcesRoot;
            }
        }
        
        public float TotalVolume
        {
            get => _userSoundSettings.Volume;
            set
            {
                // Clamped to 0..1; for example, 1.5 is stored as 1. The value is saved, then
                // applied to sounds already playing.
                _userSoundSettings.Volume = Mathf.Clamp01(value);
                UniLogger.Log(UniLogCategory.SoundManager,"Total volume changed. Value: " + _userSoundSettings.Volume);
                SaveUserSoundSettings();
                ApplyAudioSettings();
            }
        }

        public void Play(AudioClip clip, AudioChannel channel = AudioChannel.None, float delay = 0, bool loop = false,
            Action onCompleted = null)
        {
            var source = _sourcesPool.Pop();
            // Start volume is the channel volume multiplied by the master volume (0 for a disabled
            // channel). For example, 0.8 * 0.5 plays at 0.4.
            var channelVolume = GetChannelVolume(channel);
            _activeSources.Add(source);
            
            // Per-play completion handler: it stops tracking the source, returns it to the pool,
            // then calls the caller's callback.
            Action<ISoundSource> OnSoundCompleted = (s =>
                {
                    _activeSources.Remove(s);
                    _sourcesPool.Push(s);
                    onCompleted?.Invoke();
                });

            source.Play(clip, channel, channelVolume, delay, loop, OnSoundCompleted);
        }

        public void Play(SoundType soundType, AudioChannel channel = AudioChannel.None, float delay = 0, bool loop = false,
            Action onCompleted = null)
        {
            var audioClip = _soundSettings.GetAudioClip(soundType);

            // A missing clip is logged and nothing is popped from the pool.
            if (audioClip == null)
            {
                UniLogger.LogErrorFormat(UniLogCategory.SoundManager,"AudioClip of type {0} not found.", soundType);
                return;
            }
            
            Play(audioClip, channel, delay, loop, onCompleted);
        }

        public void Dispose()
        {
            // Every playing source is stopped and returned to the pool, and the list is cleared
            // after the loop rather than during it.
            foreach (var activeSource in _activeSources)
            {
                activeSource.ForceStop();
                _sourcesPool.Push(activeSource);
            }
            _activeSources.Clear();
        }
        
        public void SetChannelStatus(AudioChannel channel, bool isEnabled)
        {
            var channelStatus = _userSoundSettings.ChannelStatuses.FirstOrDefault(c => c.Channel == channel);
            if (channelStatus == null)
            {
                UniLogger.LogError("Can't change channel status. It isn't exists.");
                return;
            }

            // Saved, then applied to the sources that are already playing.
            channelStatus.IsEnabled = isEnabled;
            SaveUserSoundSettings();
            ApplyAudioSettings();
        }

        public bool GetChannelStatus(AudioChannel channel)
        {
            var channelStatus = _userSoundSettings.ChannelStatuses.FirstOrDefault(c => c.Channel == channel);
            if (channelStatus == null)
            {
                UniLogger.LogError("Can't change channel status. It isn't exists.");
                // An unknown channel is reported as enabled.
                return true;
            }

            return channelStatus.IsEnabled;
        }

        private void ApplyAudioSettings()
        {
            foreach (var soundSource in _activeSources)
            {
                soundSource.SetVolume(GetChannelVolume(soundSource.Channel));
            }
        }

        /// <summary>
        /// An unknown channel logs an error and returns 1, which ignores the master volume.
        /// </summary>
        private float GetChannelVolume(AudioChannel channel)
        {
            var channelStatus = _userSoundSettings.ChannelStatuses.FirstOrDefault(c => c.Channel == channel);
            if (channelStatus == null)
            {
                UniLogger.LogError("Channel not exists");
                return 1;
            }

            return channelStatus.IsEnabled ? _soundSettings.GetChannelVolume(channelStatus.Channel) * TotalVolume : 0;
        }

        private void SaveUserSoundSettings()
        {
            var settingsJson = JsonUtility.ToJson(_userSoundSettings);
            PlayerPrefs.SetString(SETTINGS_NAME, settingsJson);
        }

        private void LoadUserSoundSettings()
        {
            // PlayerPrefs.GetString returns an empty string for a missing key, so the first launch
            // writes the defaults. A saved JSON replaces them entirely, so channels absent from it
            // are unknown.
            var settingsJson = PlayerPrefs.GetString(SETTINGS_NAME);
            
            if (string.IsNullOrEmpty(settingsJson))
            {
                _userSoundSettings = UserSoundSettings.GetDefault();
                SaveUserSoundSettings();
                return;
            }
            
            _userSoundSettings = JsonUtility.FromJson<UserSoundSettings>(settingsJson);
        }

        private ISoundSource GetAudioSource()
        {
            // The Guid keeps GameObject names distinct. Parenting to SourcesRoot keeps each source
            // alive across scene loads.
            var audioSource = new GameObject($"SoundSource - {Guid.NewGuid()}").AddComponent<AudioSource>();
            audioSource.transform.SetParent(SourcesRoot);
            
            return new SoundSource(audioSource);
        }
    }
}
