/*
 * MessagePack wrapper that carries the array of party members under key 0.
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Party
{
    [MessagePackObject]
    public struct PartyMemberInfoContainer
    {
        [Key(0)] public readonly PartyMemberInfo[] PartyMembers;
        
        [SerializationConstructor]
        public PartyMemberInfoContainer(PartyMemberInfo[] partyMembers)
        {
            PartyMembers = partyMembers;
        }
    }
}
