/*
 * Plays a one-shot clip chosen by id, where the first SoundClip with a matching Id wins. An empty
 * or null list, or an unknown id, only logs a message.
 */
using System;
using UnityEngine;

namespace FPS
{
	[Serializable]
	public class AnimationSoundSystem : MonoBehaviour
	{
		[SerializeField] private SoundClip[] _soundClips;

		[SerializeField] private AudioSource _audioSource;

		public void PlaySound(string clipId)
		{
			if (_soundClips != null && _soundClips.Length > 0)
			{
				for (int i = 0; i < _soundClips.Length; i++)
				{
					if (clipId == _soundClips[i].Id)
					{
						_audioSource.PlayOneShot(_soundClips[i].Clip);
						return;
					}
				}
			}

			Debug.Log("Sound " + clipId + " not found");
		}
	}
}
