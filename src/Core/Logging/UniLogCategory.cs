/*
 * Log category codes stored in a byte, numbered 0 to 19, with one value per category.
 */
namespace Core.Logging
{
	public enum UniLogCategory : byte
	{
		Unknown = 0,
		Core = 1,
		User = 2,
		Data = 3,
		Network = 4,
		Ui = 5,
		Inventory = 6,
		Action = 7,
		Content = 8,
		Gps = 9,
		Utility = 10,
		SessionManager = 11,
		WorldObjectManager = 12,
		Sound = 13,
		Store = 14,
		GoogleAds = 15,
		Common = 16,
		Database = 17,
		GameManager = 18,
		SceneLoader = 19,
		// Other names of the categories above: one category, one value.
		None = Unknown,
		Player = User,
		UI = Ui,
		UserInterface = Ui,
		SessionAgentManager = SessionManager,
		SoundManager = Sound,
		IAP = Store,
		Advertisment = GoogleAds
	}
}
