/*
 * Wraps the first Animator found on this object or its children behind IAnimationControll.
 * Initialize can be called before Start, and Start then skips it because of the _initialized flag.
 */
using UnityEngine;

namespace FPS
{
    public class SimpleAnimationControll : MonoBehaviour, IAnimationControll
    {
        private Animator _animator;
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

        public void SetMoveBool(bool value)
        {
            // Drives the Animator's "Move" bool parameter.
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
    }
}
