// Stand-in for UnityEngine.Object (Unity engine): base of every engine object, with Unity's null semantics
// (a destroyed object compares equal to null), Destroy, Instantiate, DontDestroyOnLoad and FindObjectOfType.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == is Unity's "alive" comparison; Equals stays reference equality.
    /// <summary>
    /// In Unity, Object.Equals uses the same alive comparison as ==, so a destroyed object also
    /// equals null through Equals there; that is not the case in this stub.
    /// </summary>
    public class Object
    {
        private string _name;
        internal bool _destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            var aNull = IsNull(a);
            var bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => !IsNull(obj);
        private static bool IsNull(Object obj) => obj is null || obj._destroyed;

        internal Object CloneShallow()
        {
            var clone = (Object)MemberwiseClone();
            clone._destroyed = false;
            return clone;
        }

        /// <summary>
        /// Uses the short type name, as in "Player (Camera)"; Unity's Object.ToString puts the
        /// namespace-qualified name in the parentheses, as in "Player (UnityEngine.Camera)".
        /// </summary>
        public override string ToString() => $"{name} ({GetType().Name})";

        /// <summary>Destroys at the end of the frame in which <paramref name="t"/> seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => Engine.DontDestroyOnLoad(target);

        public static T Instantiate<T>(T original) where T : Object =>
            (T)Engine.Instantiate(original, null, false, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Engine.Instantiate(original, parent, false, null, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Engine.Instantiate(original, parent, worldPositionStays, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Instantiate(original, null, false, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Engine.Instantiate(original, parent, false, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Engine.LiveObjects.ToArray())
            {
                if (go._destroyed || !go.activeInHierarchy)
                    continue;
                if (go is T self)
                    found.Add(self);
                found.AddRange(go._components.OfType<T>());
            }
            return found.ToArray();
        }
    }
#pragma warning restore CS0660, CS0661
}
