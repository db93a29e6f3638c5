/*
 * Holds the tuning values for a user agent in one inspector-editable asset: health, movement
 * speeds, a pause range for idle sounds, and the idle and attack sound lists. Callers read these
 * values through read-only properties, some of which pick a random value on every read.
 */
using UnityEngine;

namespace Core.Database
{
    [CreateAssetMenu(fileName = "UserAgentData", menuName = "Database/Creatcher/User Agent Data")]
    public class UserAgentData : DataContainerBase
    {
        [Header("Creathcer data")]
        [SerializeField]
        private float _health;

        [Header("Move configuration")]
        [SerializeField]
        private float _moveSpeed;
        [SerializeField]
        private float _rotateSpeed;

        [Header("Sound configuration")]
        [SerializeField]
        private float _idleSoundPauseMin;

        [SerializeField]
        private float _idleSoundPauseMax;

        [SerializeField]
        private AudioClip[] _idleSounds;

        [SerializeField]
        private AudioClip[] _attackSounds;
        
        public float MoveSpeed => _moveSpeed;
        public float RotateSpeed => _rotateSpeed;
        public float Health => _health;

        /// <summary>
        /// A new value is drawn on each read. The float overload of Random.Range can return either
        /// bound, so a 2–5 range yields anything from 2 to 5.
        /// </summary>
        public float IdleSoundPause => Random.Range(_idleSoundPauseMin, _idleSoundPauseMax);
        public AudioClip[] IdleSounds => _idleSounds;
        /// <summary>
        /// The result is null when the list is missing or empty. The integer Random.Range never
        /// returns its upper bound, so a list of 3 clips yields index 0, 1 or 2.
        /// </summary>
        public AudioClip RandomIdleSound =>
_idleSounds != null && _idleSounds.Length > 0 ? _idleSounds[Random.Range(0, _idleSounds.Length)] : null;
        public AudioClip[] AttackSounds => _attackSounds;
        public AudioClip RandomAttackSound =>
_attackSounds != null && _attackSounds.Length > 0 ? _attackSounds[Random.Range(0, _attackSounds.Length)] : null;
    }
}
