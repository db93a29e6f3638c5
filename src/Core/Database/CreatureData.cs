/*
 * Holds a creature's tuning as a ScriptableObject asset made from the editor's asset menu: health,
 * damage, move and rotate speeds, name, description, difficulty, avatar and preview sprites, and
 * idle and attack sound clips. Inspector-set serialized fields are exposed through read-only
 * properties. Only the sound properties compute anything, drawing a fresh random pause or clip on
 * each read.
 */
using UnityEngine;

namespace Core.Database
{
    [CreateAssetMenu(fileName = "CreatureData", menuName = "Database/Creature/Creature Data")]
    public class CreatureData : DataContainerBase
    {
        [Header("Creathcer data")]
        [SerializeField]
        private float _health;

        [SerializeField]
        private float _damage;

        [Header("Move configuration")]
        [SerializeField]
        private float _moveSpeed;

        [SerializeField]
        private float _rotateSpeed;

        [Header("Intel configuration")]
        [SerializeField]
        private string _creatcherName;

        [SerializeField]
        [Multiline]
        private string _creatcherDescription;

        [SerializeField]
        private CreathcerDificult _dificult;

        [SerializeField]
        private Sprite _avatar;

        [SerializeField]
        private Sprite _preview;

        [Header("Sound configuration")]
        [SerializeField]
        private float _idleSoundPauseMin;

        [SerializeField]
        private float _idleSoundPauseMax;

        [SerializeField]
        private AudioClip[] _idleSounds;

        [SerializeField]
        private AudioClip[] _attackSounds;

        public float MoveSpeed { get { return _moveSpeed; } }

        public float RotateSpeed { get { return _rotateSpeed; } }

        public float Health { get { return _health; } }

        public float Damage { get { return _damage; } }

        public string CreatcherName { get { return _creatcherName; } }

        public string CreatcherDescription { get { return _creatcherDescription; } }

        public CreathcerDificult Dificult { get { return _dificult; } }

        public Sprite Avatar { get { return _avatar; } }

        public Sprite Preview { get { return _preview; } }

        /// <summary>
        /// Each read draws a new value with the float overload of Random.Range, which includes both
        /// bounds; min 2 and max 6 can give anything from 2 to 6.
        /// </summary>
        public float IdleSoundPause { get { return Random.Range(_idleSoundPauseMin, _idleSoundPauseMax); } }

        public AudioClip[] IdleSounds { get { return _idleSounds; } }

        /// <summary>
        /// Returns null when the array is unassigned or empty; the int overload of Random.Range
        /// excludes its upper bound, so with 3 clips the index is 0, 1 or 2.
        /// </summary>
        public AudioClip RandomIdleSound { get { return _idleSounds != null && _idleSounds.Length > 0 ? _idleSounds[Random.Range(0, _idleSounds.Length)] : null; } }

        public AudioClip[] AttackSounds { get { return _attackSounds; } }

        /// <summary>
        /// Same rule as RandomIdleSound, applied to the attack clips.
        /// </summary>
        public AudioClip RandomAttackSound { get { return _attackSounds != null && _attackSounds.Length > 0 ? _attackSounds[Random.Range(0, _attackSounds.Length)] : null; } }
    }
}
