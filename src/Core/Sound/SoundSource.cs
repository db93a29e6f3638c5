/*
 * Wraps one AudioSource so it can be pooled and reused. Play sets the clip, volume and loop,
 * starts playback after a delay and schedules the completion callback with a coroutine on UniRx's
 * MainThreadDispatcher. The pool hooks switch the source's GameObject on and off.
 */
using System;
using System.Collections;
using Core.Pool;
using UniRx;
using UnityEngine;

namespace Core.Sound
{
    public class SoundSource : ISoundSource, IPoolable
    {
        private readonly AudioSource _audioSource;
        private Action<ISoundSource> _onCompleteAction;
        /// <summary>
        /// Set by each Play call, and it keeps the last channel after the clip has finished.
        /// </summary>
        private AudioChannel _channel;

        public AudioChannel Channel => _channel;

        public SoundSource(AudioSource audioSource)
        {
            _audioSource = audioSource;
        }

        public void Play(AudioClip clip, AudioChannel channel, float volume = 1f, float delay = 0f, bool loop = false, Action<ISoundSource> onComplete = null)
        {
            _onCompleteAction = onComplete;
            _channel = channel;
            
            _audioSource.clip = clip;
            _audioSource.volume = volume;
            _audioSource.loop = loop;

            _audioSource.PlayDelayed(delay);
            MainThreadDispatcher.StartCoroutine(WaitForComplete(delay, onComplete));
        }

        private IEnumerator WaitForComplete(float delay, Action<ISoundSource> onComplete)
        {
            // Waits for clip length plus delay in seconds; for looping clips this still fires
            // after one pass. A source stopped or played again since then has another callback.
            yield return new WaitForSeconds(_audioSource.clip.length + delay);
            if (_onCompleteAction == onComplete)
                _onCompleteAction?.Invoke(this);
        }

        /// <summary>
        /// Clearing the stored callback makes the pending coroutine's comparison fail, so a stopped
        /// source does not report completion.
        /// </summary>
        public void ForceStop()
        {
            _audioSource.Stop();
            
            _onCompleteAction = null;
        }

        /// <summary>
        /// Changes the level of the sound that is already playing without restarting it.
        /// </summary>
        public void SetVolume(float volumeValue)
        {
            _audioSource.volume = volumeValue;
        }

        public void OnPoolPop()
        {
            _audioSource.gameObject.SetActive(true);
        }

        public void OnPoolPush()
        {
            _audioSource.gameObject.SetActive(false);
        }
    }
}
