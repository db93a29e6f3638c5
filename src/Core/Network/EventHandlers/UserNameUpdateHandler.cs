using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.EventHandlers
{
    /// <summary>
    /// Receiving information about a change in username
    /// </summary>
    public class UserNameUpdateHandler : EventHandlerBase<string>
    {
        /// <summary>
        /// The payload is a raw MessagePack string holding the new user name.
        /// </summary>
        public UserNameUpdateHandler(System.Action<string> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.UserNameUpdate;
    }
}
