/*
 * MessagePack payload that holds one integer health value under key 0.
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.World.Health
{
    [MessagePackObject]
    public struct HealthInfo
    {
        [Key(0)] public readonly int Health;
        
        [SerializationConstructor]
        public HealthInfo(int health)
        {
            Health = health;
        }

        [IgnoreMember]
        // ReSharper disable once MemberCanBePrivate.Global
        public bool Dead => Health <= 0;

        public override string ToString()
        {
            // ReSharper disable once UseStringInterpolation
            return string.Format("Health: {0}", Health);
        }
    }
}
