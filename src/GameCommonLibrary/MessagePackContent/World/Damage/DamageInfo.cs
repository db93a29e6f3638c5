/*
 * MessagePack payload for one damage event: the source object, a direction vector and the target
 * objects under keys 0 to 2.
 */
using GameCommonLibrary.MessagePackContent.World.SOI;
using MessagePack;
using UnityEngine;


namespace GameCommonLibrary.MessagePackContent.World.Damage
{
    [MessagePackObject]
    public struct DamageInfo
    {
        [Key(0)] public readonly SessionObjectInfo SourceInfo;
        [Key(1)] public readonly Vector3 Direction;
        [Key(2)] public readonly SessionObjectInfo[] TargetInfoArray;
        
        [SerializationConstructor]
        public DamageInfo(SessionObjectInfo sourceInfo, Vector3 direction,
            params SessionObjectInfo[] targetInfoArray)
        {
            SourceInfo = sourceInfo;
            TargetInfoArray = targetInfoArray;
            Direction = direction;
        }

        public override string ToString()
        {
            // ReSharper disable once UseStringInterpolation
            return string.Format("SourceInfo: {0}, TargetInfoArray: {1}, Direction: {2}, IsHitting: {3}",
                SourceInfo, TargetInfoArray, Direction, IsHitting);
        }

        /// <summary>
        /// True for any non-null target array, including an empty one. It is false only when null
        /// is passed explicitly. It is not serialized.
        /// </summary>
        [IgnoreMember]
        public bool IsHitting => TargetInfoArray != null;
    }
}
