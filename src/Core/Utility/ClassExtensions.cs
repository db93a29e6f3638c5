/*
 * Swaps a Vector2's two components, so (a, b) becomes (b, a).
 */
using UnityEngine;

namespace Core.Utility
{
	public static class ClassExtensions
	{
		public static Vector2 ToOnlineMaps(this Vector2 position)
		{
			return new Vector2(position.y, position.x);
		}
	}
}
