/*
 * Drives one agent that extends SessionAgent: it turns the agent toward the target point on the
 * horizontal plane before base movement runs, and it plays idle and attack sounds. It plays
 * animation triggers for damage, attack and death, and it mounts a weapon object under a root
 * transform with IK hand targets. Initialize must run first, because it caches the animation and
 * IK components that every later call uses and subscribes OnUpdate to the base updateAction. The
 * idle sound and the attack sound share one AudioSource, so an attack clip cuts off an idle clip.
 */
using Core.Database;
using Core.Logging;
using GameCommonLibrary.MessagePackContent.Item;
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace FPS
{
    public class UserSessionAgent : SessionAgent
    {
        /// <summary>
        /// Supplies move speed, rotate speed, the pause between idle sounds and the random idle and
        /// attack clips.
        /// </summary>
        [SerializeField] private UserAgentData _config;
        /// <summary>
        /// Initialize replaces whatever is assigned here with the component found on this object.
        /// </summary>
        [SerializeField] private IAnimationControll _animationControll;
        [SerializeField] private AudioSource _audioSource;
        [SerializeField] private Transform _weaponRoot;

        private ModelIK _modelIk;

        private GameObject _currentWeapon;
        /// <summary>
        /// Null means unarmed; SetWeapon compares against it to skip re-equipping the same id.
        /// </summary>
        private ItemId? _currentWeaponId;
        /// <summary>
        /// Time.time value before which no new idle sound may start.
        /// </summary>
        private float _idleSoundTimer;

        public override void Initialize(Guid sessionGuid, ItemId itemId, SessionAgentManager sessionManager)
        {
            // Base setup runs before the update subscription and component lookups; the animation
            // controller is fetched before its own Initialize is called.
            base.Initialize(sessionGuid, itemId, sessionManager);
            updateAction += OnUpdate;
            _moveSpeed = _config.MoveSpeed;
            _animationControll = GetComponent<IAnimationControll>();
            _modelIk = GetComponentInChildren<ModelIK>();
            _animationControll.Initialize();
        }

        private void OnUpdate()
        {
            // Once dead the agent stays silent for the 30 seconds until Death destroys it.
            if (!_agentDead)
            {
                IdleSound();
            }
        }

        private void RotateToDirection(Vector3 direction)
        {
            _animationControll.SetMoveBool(true);
            // RotateTowards turns at most RotateSpeed × deltaTime degrees per frame; at 180 and 60
            // fps that is 3 degrees a frame.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), _config.RotateSpeed * Time.deltaTime);
        }

        public override void DamageAgentReaction()
        {
            _animationControll.SetTrigger("Damage");
        }

        public override void HealAgentReaction()
        {
        }

        public override void DamageTargetReaction(SessionAgent target)
        {
            // Stopping movement keeps the agent still and facing the target while the attack
            // plays.
            _move = false;
            transform.LookAt(target.transform.position);
            _animationControll.SetTrigger("Attack");
            AttackSound();
        }

        public override void KillAgentReaction()
        {
            base.KillAgentReaction();
            Death();
        }

        protected override void ProcessMove()
        {
            _moveSpeed = _config.MoveSpeed;
            Vector3 forwardDirection = GetDirectionOnPoint2D(_targetPosition);
            // While the heading is off by more than 0.05 degrees the agent only turns and does not
            // advance; a zero direction (target directly above, below or at the agent) skips
            // turning and moves at once.
            if (forwardDirection != Vector3.zero && Vector3.Angle(transform.forward, forwardDirection) > 0.05f)
            {
                RotateToDirection(forwardDirection);
            }
            else
            {
                base.ProcessMove();
                // The move animation follows whatever _move the base step left.
                _animationControll.SetMoveBool(_move);
            }
        }

        public void Death()
        {
            _animationControll.SetBool("Death", true);
            // The 30-second delay leaves time for the death animation before the object is
            // removed.
            Destroy(gameObject, 30);
        }

        private void IdleSound()
        {
            // The pause is counted from the start of the previous clip, and a new sound also waits
            // until the source is silent.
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
            _audioSource.clip = audioClip;
            _audioSource.Play();
        }

        public Vector3 GetDirectionOnPoint2D(Vector3 point)
        {
            // Height is flattened away: from (0,0,0) toward (3,5,4) the point becomes (3,0,4),
            // giving (0.6,0,0.8).
            point.y = transform.position.y;
            return (point - transform.position).normalized;
        }

        public float GetAngleOnPoint2D(Vector3 point)
        {
            Vector3 direction = GetDirectionOnPoint2D(point);
            // Unsigned angle in degrees from 0 to 180, with no left or right sign.
            return Vector3.Angle(transform.forward, direction);
        }

        public void SetWeapon(GameObject newWeapon, ItemId? weaponId, string args)
        {
            // Nullable Equals treats two nulls as equal, so clearing when already unarmed returns
            // here without touching anything.
            if (weaponId.Equals(_currentWeaponId))
            {
                return;
            }
            // The old weapon is destroyed even when the new one is invalid; a null object or null
            // id leaves the agent unarmed.
            ClearWeapon();
            if (newWeapon != null && weaponId.HasValue)
            {
                _currentWeaponId = weaponId;
                _currentWeapon = newWeapon;
                _currentWeapon.transform.SetParent(_weaponRoot);
                _currentWeapon.transform.localPosition = Vector3.zero;
                _currentWeapon.transform.localScale = Vector3.one;
                _currentWeapon.transform.localEulerAngles = Vector3.zero;
                // Grip drives the left hand and Handle the right; a missing child gives a null IK
                // target.
                Transform leftHandTarget = _currentWeapon.transform.Find("Grip");
                Transform rightHandTarget = _currentWeapon.transform.Find("Handle");
                _modelIk.SetIKTarget(rightHandTarget, leftHandTarget);
                // WeaponValue is 2 for "Pistol", 1 for any other type and 0 after ClearWeapon.
                _animationControll.Animator.SetFloat("WeaponValue", args == "Pistol" ? 2 : 1);
            }
        }

        public void ClearWeapon()
        {
            if (_currentWeapon != null)
            {
                // Resetting the id lets a later SetWeapon with the same id equip again.
                _currentWeaponId = default;
                Destroy(_currentWeapon);
                _modelIk.SetIKTarget(null, null);
                _animationControll.Animator.SetFloat("WeaponValue", 0);
            }
        }
    }
}
