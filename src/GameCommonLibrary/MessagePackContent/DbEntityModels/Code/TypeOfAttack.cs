/*
 * Attack kinds Melee, Ranged and Mixed, stored as bytes 0 to 2.
 */
using System;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels.Code
{
    [Serializable]
    public enum TypeOfAttack : byte
    {
        Melee = 0,
        Ranged = 1,
        Mixed = 2
    }
}
