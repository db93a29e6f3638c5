/*
 * MessagePack wrapper that carries a batch of DamageInfo entries under key 0.
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.World.Damage
{
    [MessagePackObject]
    public struct DamageInfoContainer
    {
        [Key(0)] public readonly DamageInfo[] DamageInfos;
        
        [SerializationConstructor]
        public DamageInfoContainer(DamageInfo[] damageInfos)
        {
            DamageInfos = damageInfos;
        }
    }
}
