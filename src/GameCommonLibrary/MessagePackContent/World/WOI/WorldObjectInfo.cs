/*
 * MessagePack payload for one object in the world. It holds its SessionObjectInfo, position,
 * health and an optional weapon ItemId under keys 0 to 3. ConcreteWeaponId is nullable, so an
 * object can be sent with no weapon.
 */
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.World.Health;
using GameCommonLibrary.MessagePackContent.World.SOI;
using GameCommonLibrary.MessagePackContent.World.WOP;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.World.WOI
{
    [MessagePackObject]
    public struct WorldObjectInfo
    {
        [Key(0)] public readonly SessionObjectInfo SessionObject;
        [Key(1)] public readonly WorldPosition Position;
        [Key(2)] public readonly HealthInfo HealthInfo;
        [Key(3)] public readonly ItemId? ConcreteWeaponId;
        
        [SerializationConstructor]
        public WorldObjectInfo(SessionObjectInfo sessionObject, WorldPosition position, HealthInfo healthInfo,
            ItemId? concreteWeaponId)
        {
            SessionObject = sessionObject;
            Position = position;
            // Builds a fresh HealthInfo from the incoming Health value instead of assigning the
            // argument.
            HealthInfo = new HealthInfo(healthInfo.Health);
            ConcreteWeaponId = concreteWeaponId;
        }

        public override string ToString()
        {
            // The weapon id is not part of this text, only the object, position and health.
            return
                string.Format("WorldObject: {0}, Position: {1}, HealthInfo {2}",
                    SessionObject,
                    Position, 
                    HealthInfo);
        }
    }
}
