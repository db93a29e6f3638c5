/*
 * Sends OperationCode.ClientWorldEnter with no payload and a required bool callback.
 */
using System;
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.Messages
{
    public class WorldEnter : RequestBase<bool>
    {
        public WorldEnter(Action<bool> responseCallback) :
            base(responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.ClientWorldEnter;
    }
}
