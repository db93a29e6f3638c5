/*
 * Drives an Animator's idle and move blend parameters toward random targets that change after
 * random delays, and passes move, trigger and bool commands on to the Animator. Each frame, only
 * the blend for the current state set by SetMoveBool is updated, and both blends share one timer.
 * Initialize may be called before Start so callers can use Animator early, and Start then skips
 * it.
 */
using UnityEngine;

namespace FPS
{
	public class BlendAnimationControll : MonoBehaviour, IAnimationControll
	{
		[SerializeField] private float _idleBlendMax;
		[SerializeField] private float _idleBlendStep;
		[SerializeField] private float _moveBlendMax;
		[SerializeField] private float _moveBlendStep;
		[SerializeField] private float _baseDelayTime;
		[SerializeField] private float _randomDeltaA;
		[SerializeField] private float _randomDeltaB;

		private Animator _animator;
		private float _valueChangeTimer;
		private float _idleValue;
		private float _moveValue;
		private bool _isMove;

		public Animator Animator => _animator;

		private bool _initialized;
		
		private void Start()
		{
			if (!_initialized)
			{
				Initialize();
			}
		}

		public void Initialize()
		{
			_initialized = true;
			_animator = GetComponentInChildren<Animator>();
		}

		private void Update()
		{
			if (_isMove)
			{
				UpdateMove();
			}
			else
			{
				UpdateIdle();
			}

		}

		private void UpdateIdle()
		{
			if (Time.time > _valueChangeTimer)
			{
				_idleValue = GenerateValue(_idleBlendMax, _idleBlendStep);
				SetDelay();
			}
			var currentValue = _animator.GetFloat("IdleBlend");
			// MoveTowards with deltaTime moves the blend by at most one unit per second.
			_animator.SetFloat("IdleBlend", Mathf.MoveTowards(currentValue, _idleValue, Time.deltaTime));
		}

		private void UpdateMove()
		{
			if (Time.time > _valueChangeTimer)
			{
				_moveValue = GenerateValue(_moveBlendMax, _moveBlendStep);
				SetDelay();
			}

			var moveBlend = _animator.GetFloat("MoveBlend");
			_animator.SetFloat("MoveBlend", Mathf.MoveTowards(moveBlend, _moveValue, Time.deltaTime));
		}

		public void SetMoveBool(bool value)
		{
			_isMove = value;
			_animator.SetBool("Move", value);
		}

		public void SetTrigger(string id)
		{
			_animator.SetTrigger(id);
		}

		public void SetBool(string id, bool value)
		{
			_animator.SetBool(id, value);
		}

		private float GenerateValue(float maxValue, float step)
		{
			// Targets are whole multiples of step up to max. For example, max 1 and step 0.25 give
			// 4 levels, and the exclusive upper bound picks 0 to 4, which yields 0 to 1.0.
			var levelsCount = (int)(maxValue / step);
			var levelNumber = Random.Range(0, levelsCount + 1);
			return step * levelNumber;
		}

		private void SetDelay()
		{
			// For example, a base of 2 with deltas 0 and 1 waits between 2 and 3 seconds.
			_valueChangeTimer = Time.time + (_baseDelayTime + Random.Range(_randomDeltaA, _randomDeltaB));
		}
	}
}
