/*
 * Handles EventCode.EquipmentUpdate: the base class LZ4-MessagePack-deserializes the bytes into
 * EquipmentContainer and invokes the callback, skipping the call when the callback is null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.Equipment;

namespace Core.Network.EventHandlers
{
    /// <summary>
    /// Receiving information about updated equipment
    /// </summary>
    public class UserEquipmentUpdateHandler : EventHandlerBase<EquipmentContainer>
    {
        public UserEquipmentUpdateHandler(Action<EquipmentContainer> callback) : base(callback)
        {
        }

        public override EventCode Code => EventCode.EquipmentUpdate;
    }
}
