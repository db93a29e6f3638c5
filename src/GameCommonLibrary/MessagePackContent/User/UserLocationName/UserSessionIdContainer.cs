using System;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.UserLocationName
{
    /// <summary>
    /// MessagePack class that carries an array of nullable session ids under key 0.
    /// </summary>
    [MessagePackObject]
    public class UserSessionIdContainer
    {
        [Key(0)] public readonly Guid?[] UserSessionIdArray;
        
        [SerializationConstructor]
        public UserSessionIdContainer(Guid?[] userSessionIdArray)
        {
            UserSessionIdArray = userSessionIdArray;
        }
    }
}
