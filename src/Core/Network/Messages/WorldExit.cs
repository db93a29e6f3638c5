/*
 * Sends OperationCode.ClientWorldExit with no payload and a required bool callback.
 */
using System;
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.Messages
{
    public class WorldExit : RequestBase<bool>
    {
        public WorldExit(Action<bool> responseCallback) : base(responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.ClientWorldExit;
    }
}
