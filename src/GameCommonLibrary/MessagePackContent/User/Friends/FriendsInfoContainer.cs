/*
 * MessagePack wrapper that carries the array of FriendInfo entries under key 0.
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Friends
{

    [MessagePackObject]
    public struct FriendsInfoContainer
    {
        [Key(0)] public readonly FriendInfo[] Fiends;

        /// <summary>
        /// With params, a call that passes no arguments stores an empty array and not null.
        /// </summary>
        [SerializationConstructor]
        public FriendsInfoContainer(params FriendInfo[] fiends)
        {
            Fiends = fiends;
        }
    }
}
