/*
 * Zombie kinds stored as bytes 0 to 2, with Empty at 3, the same layout as TypeOfAnimal.
 */
using System;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels.Code
{
    [Serializable]
    public enum TypeOfZombie : byte
    {
        PreySeeker = 0,
        Dozer = 1,
        Sucker = 2,
        Empty = 3,
    }
}
