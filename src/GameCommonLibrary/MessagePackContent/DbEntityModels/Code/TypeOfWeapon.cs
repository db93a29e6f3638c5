/*
 * Weapon kinds 0 to 3, in the same order as the ammo kinds in TypeOfShell.
 */
using System;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels.Code
{
    [Serializable]
    public enum TypeOfWeapon : byte
    {
        Pistol = 0,
        Shotgun = 1,
        Rifle = 2,
        Crossbow = 3
    }
}
