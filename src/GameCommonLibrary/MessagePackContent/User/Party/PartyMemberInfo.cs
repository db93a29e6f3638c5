/*
 * MessagePack payload for one party member: session id, name and status wrapper under keys 0 to 2.
 */
using System;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Party
{
    [MessagePackObject]
    public struct PartyMemberInfo
    {
        [Key(0)] public readonly Guid SessionId;
        [Key(1)] public readonly string Name;
        [Key(2)] public readonly PartyMemberStatusInfo Status;

        [SerializationConstructor]
        public PartyMemberInfo(Guid sessionId, string userName, PartyMemberStatusInfo statusInfo)
        {
            Name = userName;
            Status = statusInfo;
            SessionId = sessionId;
        }

        /// <summary>
        /// Unwraps the enum from the Status wrapper. It is not serialized.
        /// </summary>
        [IgnoreMember]
        public PartyMemberStatus StatusInfo => Status.Status;
    }
}
