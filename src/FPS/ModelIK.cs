/*
 * Drives a character's hands and gaze through Unity's IK pass, which only calls OnAnimatorIK when
 * IK Pass is enabled on an Animator layer. The Animator is fetched in Start. On each callback an
 * assigned hand target pins that hand fully to the target's position and rotation, while a missing
 * target releases the hand. SetIKTarget swaps both hand targets at runtime.
 */
using UnityEngine;

namespace FPS
{
    public class ModelIK : MonoBehaviour
    {
        private Animator _animator;

        [SerializeField]
        private Transform _leftHandTarget;

        [SerializeField]
        private Transform _rightHandTarget;

        [SerializeField]
        private Transform _look;

        // Use this for initialization
        private void Start()
        {
            _animator = GetComponent<Animator>();
        }

        public void SetIKTarget(Transform rightHandTarget, Transform leftHandTarget)
        {
            _rightHandTarget = rightHandTarget;
            _leftHandTarget = leftHandTarget;
        }

        private void OnAnimatorIK()
        {
            // All IK is skipped when no Animator was found on this object.
            if (_animator != null)
            {
                // Set the right hand target position and rotation, if one has been assigned
                if (_rightHandTarget != null)
                {
                    _animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                    _animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
                    _animator.SetIKPosition(AvatarIKGoal.RightHand, _rightHandTarget.position);
                    _animator.SetIKRotation(AvatarIKGoal.RightHand, _rightHandTarget.rotation);
                }
                else
                {
                    _animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                    _animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
                    // Clearing the look weight here is overridden later in the same pass when
                    // _look is set, because that assignment comes last.
                    _animator.SetLookAtWeight(0);
                }

                // Set the left hand target position and rotation, if one has been assigned
                if (_leftHandTarget != null)
                {
                    _animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
                    _animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
                    _animator.SetIKPosition(AvatarIKGoal.LeftHand, _leftHandTarget.position);
                    _animator.SetIKRotation(AvatarIKGoal.LeftHand, _leftHandTarget.rotation);
                }
                else
                {
                    _animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0);
                    _animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0);
                    _animator.SetLookAtWeight(0);
                }

                // Without a look target, the look weight stays as set above: 0 if either hand
                // lacks a target, otherwise untouched this pass.
                if (_look != null)
                {
                    _animator.SetLookAtWeight(1);
                    _animator.SetLookAtPosition(_look.position);
                }
            }
        }
    }
}
