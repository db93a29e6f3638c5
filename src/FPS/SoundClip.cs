/*
 * A serializable pairing of a string id with an AudioClip, editable in the inspector.
 */
using UnityEngine;

namespace FPS
{
    [System.Serializable]
    public class SoundClip
    {
        [SerializeField]
        private string _id;
        [SerializeField]
        private AudioClip _clip;

        public string Id => _id;
        public AudioClip Clip => _clip;
    }
}
