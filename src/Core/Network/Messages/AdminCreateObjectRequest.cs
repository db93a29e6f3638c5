/*
 * Sends OperationCode.CreateWorldObjectAdmin, handing a WorldObjectInstantiateInfo payload and a
 * bool-typed callback to RequestBase through its two-argument constructor.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.World.WOI;

namespace Core.Network.Messages
{
    public class AdminCreateObjectRequest: RequestBase<WorldObjectInstantiateInfo, bool>
    {
        public AdminCreateObjectRequest(WorldObjectInstantiateInfo info, Action<bool> responseCallback) : base(info, responseCallback)
        {
        }

        public override OperationCode RequestCode => OperationCode.CreateWorldObjectAdmin;
    }
}
