/*
 * Thin static wrappers that quit the application and delete all PlayerPrefs.
 */
using UnityEngine;

namespace Core.Utility
{
	public static class ApplicationUtility
	{
		public static void Quit()
		{
			Application.Quit();
		}

		public static void RemovePlayerPrefs()
		{
			PlayerPrefs.DeleteAll();
		}
	}
}
