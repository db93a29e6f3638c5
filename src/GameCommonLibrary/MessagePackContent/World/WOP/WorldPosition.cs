/*
 * MessagePack payload for a latitude and longitude pair stored as floats under keys 0 and 1. It
 * gives value equality through Equals, the == and != operators and a matching hash. Every equality
 * path goes through Equals(WorldPosition), so all of them agree.
 */
using System;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.World.WOP
{
    [MessagePackObject]
    public struct WorldPosition : IEquatable<WorldPosition>
    {
        [Key(0)] public readonly float Latitude;
        [Key(1)] public readonly float Longitude;
        
        [SerializationConstructor]
        public WorldPosition(float latitude, float longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public override string ToString()
        {
            // ReSharper disable once UseStringInterpolation
            return string.Format("Latitude: {0}, Longitude: {1}", Latitude, Longitude);
        }

        /// <summary>
        /// Both operators delegate to Equals, so == and != never disagree with it.
        /// </summary>
        public static bool operator ==(WorldPosition position1, WorldPosition position2)
        {
            return position1.Equals(position2);
        }

        public static bool operator !=(WorldPosition position1, WorldPosition position2)
        {
            return !position1.Equals(position2);
        }

        public bool Equals(WorldPosition other)
        {
            // Uses exact float comparison with no tolerance, so positions that differ in any bit
            // of latitude or longitude are unequal. float.Equals treats NaN as equal to NaN.
            return Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            return obj is WorldPosition && Equals((WorldPosition) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the two component hashes with a factor of 397 and XOR. The unchecked block
                // lets the product wrap on overflow.
                return (Latitude.GetHashCode() * 397) ^ Longitude.GetHashCode();
            }
        }
    }
}
