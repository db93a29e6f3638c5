/*
 * Defines four friend messages that each carry a single Guid payload serialized by
 * MessageBase<Guid>. They differ only in operation code, and none of them takes a callback.
 */
using System;
using GameCommonLibrary.DataProtocolCode;

namespace Core.Network.Messages
{
    public sealed class AddFriendRequest : MessageBase<Guid>
    {
        /// <summary>
        /// This parameter is named sessionId, while the other three are named accountId; all four
        /// are sent as the same Guid payload type.
        /// </summary>
        public AddFriendRequest(Guid sessionId) : base(sessionId)
        {
        }

        public override OperationCode RequestCode => OperationCode.AddFriend;
    }
    
    public sealed class ApproveFriendRequest : MessageBase<Guid>
    {
        public ApproveFriendRequest(Guid accountId) : base(accountId)
        {
        }

        public override GameCommonLibrary.DataProtocolCode.OperationCode RequestCode => OperationCode.ApproveFriend;
    }
    
    public sealed class RemoveFriendRequest : MessageBase<Guid>
    {
        public RemoveFriendRequest(Guid accountId) : base(accountId)
        {
        }

        public override GameCommonLibrary.DataProtocolCode.OperationCode RequestCode => OperationCode.RemoveFriend;
    }
    
    public sealed class RevokeFriendRequest : MessageBase<Guid>
    {
        public RevokeFriendRequest(Guid accountId) : base(accountId)
        {
        }

        public override GameCommonLibrary.DataProtocolCode.OperationCode RequestCode => OperationCode.RevokeFriend;
    }
}
