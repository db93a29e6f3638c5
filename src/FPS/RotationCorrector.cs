/*
 * Adds a fixed Euler offset, in local space, to this object's rotation in every LateUpdate.
 */
using UnityEngine;

namespace FPS
{
    public class RotationCorrector : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _rotation;

        private void LateUpdate()
        {
            transform.rotation = transform.rotation * Quaternion.Euler(_rotation);
        }
    }
}
