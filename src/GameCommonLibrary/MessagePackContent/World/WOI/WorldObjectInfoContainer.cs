/*
 * MessagePack wrapper that carries an array of WorldObjectInfo under key 0. Its ToString prints
 * the count and then each object on its own line.
 */
using System.Linq;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.World.WOI
{
    [MessagePackObject]
    public struct WorldObjectInfoContainer
    {
        [Key(0)] public readonly WorldObjectInfo[] WorldObjectInfos;

        [SerializationConstructor]
        public WorldObjectInfoContainer(WorldObjectInfo[] worldObjectInfos)
        {
            WorldObjectInfos = worldObjectInfos;
        }

        public override string ToString()
        {
            // Requires WorldObjectInfos to be non-null, because Length and Select are called on it
            // directly.
            return string.Format("WorldObjectPositions: {0}\n{1}",
                WorldObjectInfos.Length,
                string.Join("\n",
                    WorldObjectInfos.Select(wo => wo.ToString()).ToArray()));
        }
    }
}
