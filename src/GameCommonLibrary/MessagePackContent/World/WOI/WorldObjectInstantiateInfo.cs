/*
 * Holds the item id and world position needed to spawn an object, as a read-only struct that
 * MessagePack builds through the marked constructor.
 */
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.World.WOP;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.World.WOI
{
    [MessagePackObject]
    public struct WorldObjectInstantiateInfo
    {
        /// <summary>
        /// Integer keys serialize as an array, so changing or reordering these keys breaks reading
        /// data written with the old layout.
        /// </summary>
        [Key(0)] public readonly ItemId ObjectId;
        [Key(1)] public readonly WorldPosition ObjectPosition;
        
        /// <summary>
        /// Only the parameter position must match key 0.
        /// </summary>
        [SerializationConstructor]
        public WorldObjectInstantiateInfo(ItemId objectId, WorldPosition objectPosition)
        {
            ObjectId = objectId;
            ObjectPosition = objectPosition;
        }
    }
}
