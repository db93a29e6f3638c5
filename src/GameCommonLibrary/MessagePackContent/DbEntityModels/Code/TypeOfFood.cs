/*
 * Five food kinds as serializable bytes, running from RawMeet at 0 to CannedFood at 4.
 */
using System;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels.Code
{
    [Serializable]
    public enum TypeOfFood : byte
    {
        RawMeet = 0,
        CoockedMeet = 1,
        Chips = 2,
        Vegetables = 3,
        CannedFood = 4
    }
}
