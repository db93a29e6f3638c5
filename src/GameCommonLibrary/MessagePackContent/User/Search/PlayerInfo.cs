/*
 * MessagePack payload for a player search result: account id, optional session id, name, location
 * and rank under keys 0 to 4.
 */
using System;
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Search
{
    [MessagePackObject]
    public struct PlayerInfo
    {
        [Key(0)] public readonly Guid AccountId;
        /// <summary>
        /// Nullable, so a player with no session id is still sent with the rest of their data.
        /// </summary>
        [Key(1)] public readonly Guid? SessionId;
        [Key(2)] public readonly string Name;
        [Key(3)] public readonly string Location;
        [Key(4)] public readonly int Rank;

        [SerializationConstructor]
        public PlayerInfo(Guid accountId, Guid? sessionId, string name, string location, int rank)
        {
            AccountId = accountId;
            SessionId = sessionId;
            Name = name;
            Rank = rank;
            Location = location;
        }
    }
}
