/*
 * Sends OperationCode.SearchUser with a session Guid payload. It mirrors GetPlayerInfoRequest but
 * uses a different code and id name.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Search;

namespace Core.Network.Messages
{
    public sealed class SearchUserRequest : RequestBase<Guid, PlayerInfo>
    {
        public SearchUserRequest(Guid sessionId, Action<PlayerInfo> responseCallback) : base(sessionId, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.SearchUser;
    }
}
