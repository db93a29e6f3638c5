/*
 * Pairs the UpdateUserHealth event code with a HealthInfo payload, the same type the pet health
 * handler receives.
 */
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.World.Health;

namespace Core.Network.EventHandlers
{
    /// <summary>
    /// Receives information about the person's health.
    /// </summary>
    public class UserHealthHandler : EventHandlerBase<HealthInfo>
    {
        /// <summary>
        /// Passes the callback to the base class unchanged.
        /// </summary>
        public UserHealthHandler(System.Action<HealthInfo> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.UpdateUserHealth;
    }
}
