/*
 * Handles EventCode.UpdateFriendStatus for this assembly only: the base class deserializes the
 * bytes into FriendInfo and invokes any non-null callback.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.Friends;

namespace Core.Network.EventHandlers
{
    internal sealed class FriendStatusEventHandler : EventHandlerBase<FriendInfo>
    {
        public FriendStatusEventHandler(Action<FriendInfo> handleCallback) : base(handleCallback)
        {
        }

        public override EventCode Code => EventCode.UpdateFriendStatus;
    }
}
