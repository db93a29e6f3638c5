/*
 * Animal kinds stored as bytes 0 to 2, with Empty at 3 after them.
 */
using System;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels.Code
{
    [Serializable]
    public enum TypeOfAnimal : byte
    {
        Deer = 0,
        Goat = 1,
        Chicken = 2,
        Empty = 3,
    }
}
