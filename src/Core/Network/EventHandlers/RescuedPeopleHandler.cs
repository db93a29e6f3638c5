/*
 * Handles EventCode.UpdateRescuedPeople: the base class deserializes the bytes into
 * RescuedPeopleInfo and passes the result to the callback if it is not null.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Recover;

namespace Core.Network.EventHandlers
{
    public sealed class RescuedPeopleHandler : EventHandlerBase<RescuedPeopleInfo>
    {
        public RescuedPeopleHandler(Action<RescuedPeopleInfo> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.UpdateRescuedPeople;
    }
}
