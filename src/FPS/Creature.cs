/*
 * Controls a creature agent that reacts to session events by turning, moving, animating and
 * playing sounds, using settings from a CreatureData config. Start hooks OnUpdate into the base
 * class's updateAction. On each tick a living creature turns toward its attack target and plays
 * idle sounds after a pause. To move, it first turns to face the destination and then hands
 * movement to the base class.
 */
using UnityEngine;

namespace FPS
{
	public class Creature : SessionAgent
	{
		[SerializeField]
		private Core.Database.CreatureData _config;
		[SerializeField]
		private AudioSource _audioSource;

		private SessionAgent _target;
		private IAnimationControll _animationControll;
		private float _idleSoundTimer;

		void Start()
		{
			updateAction += OnUpdate;
			_moveSpeed = _config.MoveSpeed;
			_animationControll = GetComponent<IAnimationControll>();
		}

		private void OnUpdate()
		{
			MainCore();
			if (!_agentDead)
				IdleSound();

		}

		private void MainCore()
		{
			if (!_agentDead)
			{
				if (_target == null)
				{
					return;
				}

				if (GetAngleOnPoint2D(_target.transform.position) > 0.1f)
				{
					RotateToDirection(GetDirectionOnPoint2D(_target.transform.position));
				}
			}
		}

		private void RotateToDirection(Vector3 direction)
		{
			_animationControll.SetMoveBool(true);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), _config.RotateSpeed * Time.deltaTime);
		}

		public override void MoveAgentReaction(Vector3 position)
		{
			base.MoveAgentReaction(position);
			// Dropping the target stops MainCore from turning the creature back toward it.
			_target = null;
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
			// Stops movement and remembers the target so MainCore keeps the creature facing it.
			_move = false;
			_target = target;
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
			var direction = GetDirectionOnPoint2D(_targetPosition);
			// Turning comes before moving, and the 0.05 degree threshold is tighter than the 0.1
			// degrees MainCore uses.
			if (Vector3.Angle(transform.forward, direction) > 0.05f)
			{
				RotateToDirection(direction);
			}
			else
			{
				base.ProcessMove();
				_animationControll.SetMoveBool(_move);
			}
		}

		public void Death()
		{
			_animationControll.SetBool("Death", true);
			// The object is destroyed after 30 seconds, which leaves time for the death animation.
			Destroy(gameObject, 30);
		}

		private void IdleSound()
		{
			// Waits for both the pause and any playing clip to end, so an idle sound does not cut
			// off an attack sound. An attack sound still replaces an idle sound that is playing.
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
			// Flattening to the creature's height means direction and angle ignore any vertical
			// difference.
			point.y = transform.position.y;
			return (point - transform.position).normalized;
		}

		public float GetAngleOnPoint2D(Vector3 point)
		{
			Vector3 direction = GetDirectionOnPoint2D(point);
			return Vector3.Angle(transform.forward, direction);
		}
	}
}
