/*
 * Handles EventCode.UpdatePartyState for this assembly only: the bytes are deserialized into
 * PartyMemberInfoContainer and passed to any non-null callback.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Party;

namespace Core.Network.EventHandlers
{
    internal sealed class UpdatePartyStateHandler : EventHandlerBase<PartyMemberInfoContainer>
    {
        public UpdatePartyStateHandler(Action<PartyMemberInfoContainer> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.UpdatePartyState;
    }
}
