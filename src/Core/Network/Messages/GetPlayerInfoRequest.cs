/*
 * Sends OperationCode.ShowUserInfo with an account Guid payload; the callback is typed for
 * PlayerInfo instead of bool.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Search;

namespace Core.Network.Messages
{
    public sealed class GetPlayerInfoRequest : RequestBase<Guid, PlayerInfo>
    {
        public GetPlayerInfoRequest(Guid accountId, Action<PlayerInfo> responseCallback) : base(accountId, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.ShowUserInfo;
    }
}
