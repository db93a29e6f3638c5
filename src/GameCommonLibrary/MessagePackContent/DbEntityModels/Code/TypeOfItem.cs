/*
 * Top-level item kinds: medical, weapon and shell pack, stored as bytes 0 to 2.
 */
using System;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels.Code
{
    [Serializable]
    public enum TypeOfItem : byte
    {
        MedicalType = 0,
        WeaponType = 1,
        ShellPackType = 2
    }
}
