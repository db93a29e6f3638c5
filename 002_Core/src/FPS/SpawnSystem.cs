using UnityEngine;
using UObject = UnityEngine.Object;

namespace FPS
{
    public class SpawnSystem
    {
        public T Spawn<T>(T prefab, Transform parent) where T : UObject
        {
            var entity = UObject.Instantiate(prefab, parent.position, parent.rotation, parent);
            return entity;
        }

        public T Spawn<T>(T prefab, Vector3 position) where T : UObject
        {
            // Looking along a zero vector yields the identity rotation.
            var entity = UObject.Instantiate(prefab, position, Quaternion.LookRotation(Vector3.zero));
            return entity;
        }

        /// <summary>
        /// The scale argument is not applied to the spawned object.
        /// </summary>
        public T Spawn<T>(T prefab, Vector3 position, Vector3 scale) where T : UObject
        {
            var entity = UObject.Instantiate(prefab, position, Quaternion.LookRotation(Vector3.zero));
            return entity;
        }

        public void DestroyObj(UObject obj, float timer = 0)
        {
            UObject.Destroy(obj, timer);
        }
    }
}
