/*
 * Handles EventCode.WorldObjectDamaged: the base class deserializes the bytes into
 * DamageInfoContainer and invokes the callback if it is not null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.World.Damage;

namespace Core.Network.EventHandlers
{
    public class DamageHandler : EventHandlerBase<DamageInfoContainer>
    {
        public DamageHandler(Action<DamageInfoContainer> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.WorldObjectDamaged;
    }
}
