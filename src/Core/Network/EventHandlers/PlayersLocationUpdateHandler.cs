/*
 * Handles EventCode.UpdateUserLocationName: the base class deserializes the bytes into
 * UserLocationContainer and passes the result to the callback if it is not null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.UserLocationName;

namespace Core.Network.EventHandlers
{
    public class PlayersLocationUpdateHandler : EventHandlerBase<UserLocationContainer>
    {
        public PlayersLocationUpdateHandler(Action<UserLocationContainer> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.UpdateUserLocationName;
    }
}
