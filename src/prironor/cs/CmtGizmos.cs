using UnityEngine;

namespace prironor.cs
{
	/// <summary>
	/// Editor gizmo drawing (debug lines in the scene view); the colour is kept, nothing is drawn.
	/// </summary>
	public static class CmtGizmos
	{
		public static Color DefaultColor = Color.white;

		public static void DrawRay( Ray ray, float length )
		{
		}
	}
}
