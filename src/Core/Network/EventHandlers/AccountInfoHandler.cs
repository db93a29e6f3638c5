/*
 * Handles EventCode.UserAccountUpdate: the base class LZ4-MessagePack-deserializes the bytes into
 * AccountInfo and invokes the callback if it is not null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Account;

namespace Core.Network.EventHandlers
{
    public class AccountInfoHandler : EventHandlerBase<AccountInfo>
    {
        public AccountInfoHandler(Action<AccountInfo> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.UserAccountUpdate;
    }
}
