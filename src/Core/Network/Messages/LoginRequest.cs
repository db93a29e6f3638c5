/*
 * Sends OperationCode.Login with a string payload; the bool callback is optional and defaults to
 * null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.Messages
{
    public class LoginRequest : RequestBase<string, bool>
    {
        public LoginRequest(string data, Action<bool> responseCallback = null)
            : base(data, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.Login;
    }
}
