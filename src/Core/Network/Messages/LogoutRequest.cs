/*
 * Sends OperationCode.Logout with no payload; the bool callback is optional and defaults to null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.Messages
{
    public class LogoutRequest : RequestBase<bool>
    {
        public LogoutRequest(Action<bool> responseCallback = null) : base(responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.Logout;
    }
}
