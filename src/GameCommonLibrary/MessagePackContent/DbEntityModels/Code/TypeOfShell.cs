using System;

namespace GameCommonLibrary.MessagePackContent.DbEntityModels.Code
{
	/// <summary>
	/// The order differs from BulletType, so map between the two by name, not by casting.
	/// </summary>
	[Serializable]
	public enum TypeOfShell : byte
	{
		/// <summary>
		/// Патроны для пистолетов (9 мм.)
		/// </summary>
		PistolAmmo = 0,

		/// <summary>
		/// Патроны для дробовика (12 калибр)
		/// </summary>
		ShotgunAmmo = 1,

		/// <summary>
		/// Патроны для ружья (5,56мм)
		/// </summary>
		RifleAmmo = 2,

		/// <summary>
		/// Патроны для арбалета (болт)
		/// </summary>
		CrossbowAmmo = 3
	}
}
