/*
 * Sends OperationCode.NameChange with the new name string as payload and a bool-typed callback.
 */
using System;
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.Messages
{
    public class ChangeUserNameRequest : RequestBase<string, bool>
    {
        public ChangeUserNameRequest(string data,Action<bool> responseCallback) : base(data, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.NameChange;
    }
}
