/*
 * Sends OperationCode.GetLocationName with a UserSessionIdContainer of player ids as payload. The
 * bool callback is optional and defaults to null when omitted.
 */
using System;
using GameCommonLibrary.DataProtocolCode;
using GameCommonLibrary.MessagePackContent.User.UserLocationName;

namespace Core.Network.Messages
{
    
    public class GetLocationNameRequest : RequestBase<UserSessionIdContainer, bool>
    {
        public GetLocationNameRequest(UserSessionIdContainer playerIds, Action<bool> responseCallback = null)
            : base(playerIds, responseCallback)

        {
        }
        
        public override OperationCode RequestCode => OperationCode.GetLocationName;
    }
}
