/*
 * Sends OperationCode.AddToParty with a Guid payload, named a session id here; its callback is
 * typed for PartyRequestInfo rather than bool.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Party;

namespace Core.Network.Messages
{
    public sealed class AddToPartyRequest : RequestBase<Guid, PartyRequestInfo>
    {
        public AddToPartyRequest(Guid sessionId, Action<PartyRequestInfo> responseCallback) 
            : base(sessionId, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.AddToParty;
    }
}
