/*
 * Answers a party join with no payload. The constructor picks the operation code, and the callback
 * is typed for PartyRequestInfo.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Party;

namespace Core.Network.Messages
{
    public sealed class JoinToPartyRequest : RequestBase<PartyRequestInfo>
    {
        private readonly OperationCode _operationCode;
        
        public JoinToPartyRequest(bool approveJoin, Action<PartyRequestInfo> callback) : base(callback)
        {
            // For example, true gives ApproveJoinToParty and false gives RevokeJoinToParty; the
            // readonly field keeps the choice for the object's lifetime.
            _operationCode = approveJoin
                ? OperationCode.ApproveJoinToParty
                : OperationCode.RevokeJoinToParty;
        }

        public override OperationCode RequestCode => _operationCode;
    }
}
