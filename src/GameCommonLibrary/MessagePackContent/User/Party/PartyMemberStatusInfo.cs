/*
 * MessagePack wrapper that carries one PartyMemberStatus value under key 0.
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Party
{
    [MessagePackObject]
    public struct PartyMemberStatusInfo
    {
        [Key(0)] public readonly PartyMemberStatus Status;

        [SerializationConstructor]
        public PartyMemberStatusInfo(PartyMemberStatus status)
        {
            Status = status;
        }
    }
}
