/*
 * MessagePack wrapper that carries one CharacterType enum value under key 0.
 */
using MessagePack;

namespace GameCommonLibrary.MessagePackContent.User.Character
{
    [MessagePackObject]
    public struct CharacterUserType
    {
        [Key(0)] public readonly CharacterType CharacterType;
        
        [SerializationConstructor]
        public CharacterUserType(CharacterType characterType)
        {
            CharacterType = characterType;
        }
    }
}
