/*
 * Thin wrappers over Object.Instantiate and Object.Destroy. The Transform overload creates the
 * instance as a child at the parent's position and rotation, while the position overloads create
 * it without a parent.
 */
using UnityEngine;
using UObject = UnityEngine.Object;

namespace FPS
{
    public class SpawnSystem
    {
        public T Spawn<T>(T prefab, Transform parent) where T : UObject
        {
            return UObject.Instantiate(prefab, parent.position, parent.rotation, parent);
        }

        public T Spawn<T>(T prefab, Vector3 position) where T : UObject
        {
            return UObject.Instantiate(prefab, position, Quaternion.LookRotation(Vector3.zero));
        }

        public T Spawn<T>(T prefab, Vector3 position, Vector3 scale) where T : UObject
        {
            return UObject.Instantiate(prefab, position, Quaternion.LookRotation(Vector3.zero));
        }

        public void DestroyObj(UObject obj, float timer = 0)
        {
            // timer is a delay in seconds. The default of 0 destroys the object at the end of the
            // current frame.
            UObject.Destroy(obj, timer);
        }
    }
}
