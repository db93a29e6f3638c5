/*
 * MessagePack payload for one friend entry: account id, optional session id, status and name under
 * keys 0 to 3.
 */
using System;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Friends
{
    [MessagePackObject]
    public struct FriendInfo
    {
        [Key(0)] public readonly Guid AccountId;
        [Key(1)] public readonly Guid? SessionId;
        [Key(2)] public readonly FriendStatus Status;
        [Key(3)] public readonly string FriendName;

        [SerializationConstructor]
        public FriendInfo(Guid accountId, Guid? sessionId, FriendStatus status, string friendName)
        {
            AccountId = accountId;
            SessionId = sessionId;
            Status = status;
            FriendName = friendName;
        }

        /// <summary>
        /// A friend counts as online exactly when SessionId has a value. [IgnoreMember] keeps this
        /// out of the payload.
        /// </summary>
        [IgnoreMember]
        public bool IsOnline => SessionId.HasValue;

        /// <summary>
        /// True only for FriendStatus.Approval. Any other status is false.
        /// </summary>
        [IgnoreMember]
        public bool IsFriend => Status == FriendStatus.Approval;
    }
}
