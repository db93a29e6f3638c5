/*
 * MessagePack payload that carries a single PartyRequestStatus value under key 0.
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Party
{
    [MessagePackObject]
    public struct PartyRequestInfo
    {
        [Key(0)] public readonly PartyRequestStatus PartyRequestStatus;

        [SerializationConstructor]
        public PartyRequestInfo(PartyRequestStatus partyRequestStatus)
        {
            PartyRequestStatus = partyRequestStatus;
        }
    }
}
