/*
 * Sends OperationCode.RemoveFromParty with a Guid session id payload. The PartyRequestInfo
 * callback is optional and defaults to null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Party;

namespace Core.Network.Messages
{
    public sealed class RemoveFromPartyRequest : RequestBase<Guid, PartyRequestInfo>
    {
        public RemoveFromPartyRequest(Guid sessionId, Action<PartyRequestInfo> responseCallback = null) 
            : base(sessionId, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.RemoveFromParty;
    }
}
