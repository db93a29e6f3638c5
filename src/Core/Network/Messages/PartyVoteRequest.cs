/*
 * Casts a vote on removing a party member, with no payload. The constructor picks the operation
 * code, and the callback is typed for PartyRequestInfo.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Party;

namespace Core.Network.Messages
{
    public sealed class PartyVoteRequest : RequestBase<PartyRequestInfo>
    {
        private readonly OperationCode _operationCode;
        
        public PartyVoteRequest(bool removePlayer, Action<PartyRequestInfo> callback) : base(callback)
        {
            // For example, true gives ApproveDeleteFromParty and false gives
            // RevokeDeleteFromParty; the readonly field keeps the choice for the object's
            // lifetime.
            _operationCode = removePlayer
                ? OperationCode.ApproveDeleteFromParty
                : OperationCode.RevokeDeleteFromParty;
        }

        public override OperationCode RequestCode => _operationCode;
    }
}
