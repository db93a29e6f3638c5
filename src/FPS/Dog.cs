/*
 * Runs a companion dog that follows the player, attacks a chosen session agent, or stands idle.
 * The session overload of Initialize must run before the first Update, because Update reads the
 * settings it stores. The player overload must run before following or attacking, since both read
 * the player. Each frame MainCore acts on the current DogState unless the dog is dead, then the
 * follow range and scale are refreshed from FpsSettings. SendOnTarget, Regroup and Stop switch the
 * state from outside, and an attack falls back to following when its target is gone or dead.
 */
using Core.Database;
using GameCommonLibrary.MessagePackContent.Item;
using Core.Logging;

using System;
using UnityEngine;

namespace FPS
{
    public class Dog : MonoBehaviour
    {
        [SerializeField]
        private CreatureData _config;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private AudioSource _audioSource;

        /// <summary>
        /// Distance within which an attack lands; it is used as is, not scaled by
        /// DistanceCoefficient as the follow range is.
        /// </summary>
        [SerializeField]
        private float _attackRange;

        [SerializeField]
        private float _followRange;

        protected Guid _guid;

        protected ItemId _itemId;

        protected bool _agentDead;

        protected SessionAgentManager _sessionManager;

        protected CapsuleCollider _body;

        private SessionAgent _target;

        private PlayerController _player;

        private float _idleSoundTimer;

        /// <summary>
        /// Time.time after which the next attack may land; it starts at 0, so the first attack in
        /// range fires at once.
        /// </summary>
        private float _attackTimer;

        private float _followRangeCurrent;

        private DogState _dogState;

        private FpsSettings _fpsSettings;

        public DogState DogState { get { return _dogState; } }

        /// <summary>
        /// Stores the session identity and settings, takes the CapsuleCollider on this object as
        /// the body, and registers this dog with the session manager.
        /// </summary>
        public void Initialize(Guid sessionGuid, ItemId itemId, SessionAgentManager sessionManager, FpsSettings fpsSettings)
        {
            _guid = sessionGuid;
            _itemId = itemId;
            _sessionManager = sessionManager;
            _body = GetComponent<CapsuleCollider>();
            _sessionManager.SetDogAgent(this);
            _fpsSettings = fpsSettings;
        }

        public void Initialize(PlayerController player)
        {
            _player = player;
        }

        private void Update()
        {
            MainCore();
            // Runs after MainCore, so on the very first frame following uses a range of 0.
            UpdateCoefficientData();
        }

        private void UpdateCoefficientData()
        {
            // Example: follow range 3 with coefficient 2 gives 6; the running zone then starts
            // beyond 30.
            _followRangeCurrent = _followRange * _fpsSettings.DistanceCoefficient;
            transform.localScale = _fpsSettings.ScaleVector;
        }

        private void MainCore()
        {
            if (!_agentDead)
            {
                switch (_dogState)
                {
                    case DogState.AttackTarget:
                        DogAttack();
                        break;
                    case DogState.Follow:
                        DogFollow();
                        break;
                    case DogState.Idle:
                        DogIdle();
                        break;
                }
            }
        }

        private void DogFollow()
        {
            // Following works on the ground plane: the player's position is flattened to the dog's
            // height before distance and direction are taken.
            Vector3 target = GetVector2D(_player.transform.position);
            Vector3 direction = GetDirectionOnPoint2D(target);
            float moveSpeed = _config.MoveSpeed * _fpsSettings.DistanceCoefficient * Time.deltaTime;

            if (Vector3.Distance(target, transform.position) > _followRangeCurrent)
            {
                // Outside the range the dog first turns until it is within 0.05 degrees of facing
                // the player, and only then moves.
                if (Vector3.Angle(transform.forward, direction) > 0.05f)
                {
                    RotateToDirection(direction);
                }
                else if (Vector3.Distance(target, transform.position) > _followRangeCurrent * 5)
                {
                    _animator.SetBool("Move", true);
                    _animator.SetFloat("Calm", 1);
                    // Beyond five times the range it runs at four times speed with Calm 1; for
                    // example, MoveSpeed 2 and coefficient 1.5 give 3 units per second walking and
                    // 12 running.
                    moveSpeed = _config.MoveSpeed * _fpsSettings.DistanceCoefficient * 4 * Time.deltaTime;
                    transform.position = Vector3.MoveTowards(transform.position, target, moveSpeed);
                }
                else
                {
                    _animator.SetBool("Move", true);
                    _animator.SetFloat("Calm", 0);
                    transform.position = Vector3.MoveTowards(transform.position, target, moveSpeed);
                }
            }
            else
            {
                // Inside the follow range the dog stops in place.
                _animator.SetBool("Move", false);
            }
        }

        private void DogAttack()
        {
            if (_target == null)
            {
                Regroup();
                return;
            }

            // Chase speed is four times MoveSpeed without DistanceCoefficient, and the chase heads
            // for the target's full position, while only the turning direction is flattened.
            float speed = _config.MoveSpeed * 4 * Time.deltaTime;

            if (Vector3.Distance(_target.transform.position, transform.position) > _attackRange)
            {
                Vector3 direction = GetDirectionOnPoint2D(_target.transform.position);

                if (Vector3.Angle(transform.forward, direction) > 0.05f)
                {
                    RotateToDirection(direction);
                }
                else
                {
                    _animator.SetBool("Move", true);
                    _animator.SetFloat("Calm", 1);
                    transform.position = Vector3.MoveTowards(transform.position, _target.transform.position, speed);
                }
            }
            else
            {
                // A target that died while in range sends the dog back to following.
                if (_target.AgentDead)
                {
                    Regroup();
                    return;
                }

                if (_attackTimer < Time.time)
                {
                    _animator.SetBool("Move", false);
                    // The 5-second cooldown is set before the trigger fires, so the next attack
                    // waits until Time.time passes this mark.
                    _attackTimer = Time.time + 5;
                    _animator.SetTrigger("Attack");
                    // Damage goes through the player: DamageOtherAgent with this dog's ItemId,
                    // then OnWeaponHitToEnemy at the target body's centre, with Damage truncated
                    // to int, so 12.7 becomes 12.
                    _player.DamageOtherAgent(new SessionAgent[] { _target }, _itemId);
                    _player.OnWeaponHitToEnemy(_target.transform.position + _target.Body.center, _target, (int)_config.Damage);
                    AttackSound();
                    Debug.Log("Attack target.");
                }
            }
        }

        private void DogIdle()
        {
            _animator.SetBool("Move", false);
        }

        private void RotateToDirection(Vector3 direction)
        {
            _animator.SetBool("Move", true);
            _animator.SetFloat("Calm", 0);
            // While turning, the walk animation plays with Calm 0, and the rotation is limited to
            // RotateSpeed degrees per second.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), _config.RotateSpeed * Time.deltaTime);
        }

        public void SendOnTarget(SessionAgent agent)
        {
            _dogState = DogState.AttackTarget;
            _target = agent;
        }

        /// <summary>
        /// Regroup and Stop both drop the target; they differ only in whether the dog then follows
        /// or stays idle.
        /// </summary>
        public void Regroup()
        {
            _dogState = DogState.Follow;
            _target = null;
        }

        public void Stop()
        {
            _dogState = DogState.Idle;
            _target = null;
        }

        public void WaprPosition(Vector3 position)
        {
            transform.position = position;
        }

        public void Death()
        {
            _animator.SetBool("Death", true);
            // The dog stops acting at once; the object is removed 30 seconds later.
            _agentDead = true;
            Destroy(gameObject, 30);
        }

        private void IdleSound()
        {
            if (Time.time > _idleSoundTimer && !_audioSource.isPlaying)
            {
                _idleSoundTimer = Time.time + _config.IdleSoundPause;
                PlaySound(_config.RandomIdleSound);
            }
        }

        private void AttackSound()
        {
            PlaySound(_config.RandomAttackSound);
        }

        private void PlaySound(AudioClip audioClip)
        {
            // Assigning the clip replaces whatever the source was playing.
            _audioSource.clip = audioClip;
            _audioSource.Play();
        }

        public Vector3 GetDirectionOnPoint2D(Vector3 point)
        {
            // Height differences are ignored: the point is moved to the dog's y before
            // normalizing, so the direction is horizontal; if the point matches the dog's position
            // the result is the zero vector.
            point.y = transform.position.y;
            return (point - transform.position).normalized;
        }

        public float GetAngleOnDirection2D(Vector3 direction)
        {
            return Vector3.Angle(this.transform.forward, direction);
        }

        public Vector3 GetVector2D(Vector3 point)
        {
            return new Vector3(point.x, transform.position.y, point.z);
        }

        /// <summary>
        /// When selected in the editor, draws the attack range in red, the follow range in green
        /// and the running threshold in yellow.
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, _attackRange);
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, _followRangeCurrent);
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, _followRangeCurrent * 5);
        }
    }
}
