using System;
using System.Collections.Generic;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.UserLocationName
{
    /// <summary>
    /// MessagePack class that carries a dictionary from nullable session id to location name under
    /// key 0.
    /// </summary>
    [MessagePackObject]
    public class UserLocationContainer
    {
        /// <summary>
        /// Keys are Guid?, matching the nullable session ids used elsewhere.
        /// </summary>
        [Key(0)] public readonly Dictionary<Guid?, string> DictionaryUserLocation;
        
        [SerializationConstructor]
        public UserLocationContainer(Dictionary<Guid?, string> dictionaryUserLocation)
        {
            DictionaryUserLocation = dictionaryUserLocation;
        }
    }
}
