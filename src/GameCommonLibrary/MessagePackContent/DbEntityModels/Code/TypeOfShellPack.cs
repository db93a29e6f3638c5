using System;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels.Code
{
	/// <summary>
	/// Values run in blocks of three per ammo kind, in TypeOfShell order, so value / 3 gives the
	/// matching TypeOfShell value. For example, 7 / 3 = 2 (RifleAmmo) and 10 / 3 = 3
	/// (CrossbowAmmo). Crossbow has no average pack, so value % 3 does not give the size there.
	/// </summary>
	[Serializable]
	public enum TypeOfShellPack : byte
	{
		/// <summary>
		/// Маленькая пачка патронов для пистолета (9 мм.)
		/// </summary>
		SmallPistolAmmoPack = 0,

		/// <summary>
		/// Средняя пачка патронов для пистолета (9 мм.)
		/// </summary>
		AveragePistolAmmoPack = 1,

		/// <summary>
		/// Большая пачка патронов для пистолета (9 мм.)
		/// </summary>
		BigPistolAmmoPack = 2,

		/// <summary>
		/// Маленькая пачка патронов для дробовика (12 калибр)
		/// </summary>
		SmallShotgunAmmoPack = 3,

		/// <summary>
		/// Средняя пачка патронов для дробовика (12 калибр)
		/// </summary>
		AverageShotgunAmmoPack = 4,

		/// <summary>
		/// Большая пачка патронов для дробовика (12 калибр)
		/// </summary>
		BigShotgunAmmoPack = 5,

		/// <summary>
		/// Маленькая пачка патронов для ружья (5,56мм)
		/// </summary>
		SmallRifleAmmoPack = 6,

		/// <summary>
		/// Примежуточная пачка патронов для ружья (5,56мм)
		/// </summary>
		AverageRifleAmmoPack = 7,

		/// <summary>
		/// Большая пачка патронов для ружья (5,56мм)
		/// </summary>
		BigRifleAmmoPack = 8,

		/// <summary>
		/// Маленькая пачка патронов для арбалета (болт)
		/// </summary>
		SmallCrossbowAmmoPack = 9,

		/// <summary>
		/// Большая пачка патронов для арбалета (болт)
		/// </summary>
		BigCrossbowAmmoPack = 10
	}

}
