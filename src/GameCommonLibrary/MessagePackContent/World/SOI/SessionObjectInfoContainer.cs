/*
 * MessagePack wrapper that carries an array of SessionObjectInfo under key 0. Its ToString prints
 * the array length and then one line per element.
 */
using System.Linq;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.World.SOI
{
    [MessagePackObject]
    public struct SessionObjectInfoContainer
    {
        [Key(0)] public readonly SessionObjectInfo[] SessionObjects;
        
        [SerializationConstructor]
        public SessionObjectInfoContainer(SessionObjectInfo[] sessionObjects)
        {
            SessionObjects = sessionObjects;
        }

        public override string ToString()
        {
            // Requires SessionObjects to be non-null, because Length and Select are called on it
            // directly. Example: two elements give the count line and then two lines.
            return string.Format("WorldObjects: {0}\n{1}",
                SessionObjects.Length,
                string.Join("\n",
                    SessionObjects.Select(wo => wo.ToString()).ToArray()));
        }
    }
}
