/*
 * MessagePack payload for one rating row: index, user name, score and account id under keys 0 to
 * 3. Unlike RangeRating, the index here is a signed int.
 */
using System;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Rating
{
    [MessagePackObject]
    public struct UserRatingInfo
    {
        [Key(0)] public readonly int Index;
        [Key(1)] public readonly string UserName;
        [Key(2)] public readonly int Score;
        [Key(3)] public readonly Guid AccountId;

        [SerializationConstructor]
        public UserRatingInfo(int index, string userName, int score, Guid accountId)
        {
            Index = index;
            UserName = userName;
            Score = score;
            AccountId = accountId;
        }
    }
}
