/*
 * Serializable byte enum with a single ability, Charge, at 0.
 */
using System;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels.Code
{
    [Serializable]
    public enum TypeOfAbility : byte
    {
        Charge = 0
    }
}
