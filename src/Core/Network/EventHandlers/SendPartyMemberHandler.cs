/*
 * Handles EventCode.SendPartyMemberMessage for this assembly only: the bytes are deserialized into
 * PartyMemberInfo and passed to any non-null callback.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Party;

namespace Core.Network.EventHandlers
{
    internal sealed class SendPartyMemberHandler : EventHandlerBase<PartyMemberInfo>
    {
        public SendPartyMemberHandler(Action<PartyMemberInfo> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.SendPartyMemberMessage;
    }
}
