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

        /// <summary>
        /// Shares EventCode.UpdateUserHealth with UserHealthHandler, so both decode the same
        /// HealthInfo payload.
        /// </summary>
        public override EventCode Code => EventCode.UpdateUserHealth;
    }
}
