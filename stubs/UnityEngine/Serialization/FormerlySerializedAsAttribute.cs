// Stand-in for UnityEngine.Serialization (Unity engine): the namespace is imported by game code
// (FPS/UserSessionAgent.cs) although none of its members is used; this attribute makes it exist.
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
            this.oldName = oldName;
        }

        public string oldName { get; }
    }
}
