/*
 * Pairs the pet health event code with a HealthInfo payload and hands the given callback to the
 * base handler.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.World.Health;

namespace Core.Network.EventHandlers
{
    public class UpdatePetHealthHandler : EventHandlerBase<HealthInfo>
    {
        public UpdatePetHealthHandler(Action<HealthInfo> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.UpdateUserPetHealth;
    }
}
