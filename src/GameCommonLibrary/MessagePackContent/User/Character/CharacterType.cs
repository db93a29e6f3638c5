/*
 * Character classes stored as bytes, with None at 0 before the three classes.
 */
namespace GameCommonLibrary.MessagePackContent.User.Character
{
    public enum CharacterType : byte
    {
        None = 0,
        Soldier = 1,
        Medic = 2,
        Hunter = 3
    }
}
