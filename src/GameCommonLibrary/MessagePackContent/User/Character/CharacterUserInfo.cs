/*
 * MessagePack payload that pairs a CharacterUserType (key 0) with an integer health value (key 1).
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Character
{
    [MessagePackObject]
    public struct CharacterUserInfo
    {
        [Key(0)] public readonly CharacterUserType CharacterUserType;
        [Key(1)] public readonly int Health;

        [SerializationConstructor]
        public CharacterUserInfo(CharacterUserType characterUserType, int health)
        {
            CharacterUserType = characterUserType;
            Health = health;
        }
    }
}
