/*
 * MessagePack payload that selects a slice of the rating list by start index (key 0) and length
 * (key 1). Both are unsigned, so neither can be negative.
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Rating
{
    [MessagePackObject]
    public struct RangeRating
    {
        [Key(0)] public readonly uint Index;
        [Key(1)] public readonly uint Length;

        [SerializationConstructor]
        public RangeRating(uint index, uint length)
        {
            Index = index;
            Length = length;
        }
    }
}
