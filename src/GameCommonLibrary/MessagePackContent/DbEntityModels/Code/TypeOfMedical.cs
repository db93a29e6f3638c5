/*
 * Medical item kinds as serializable bytes 0 to 3: Bondage, then the two med kits, then Cure.
 */
using System;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels.Code
{
    [Serializable]
    public enum TypeOfMedical : byte
    {
        /// <summary>
        /// Бинт
        /// </summary>
        Bondage = 0,

        SmallMedKit = 1,

        BigMedKit = 2,

        Cure = 3
    }
}
