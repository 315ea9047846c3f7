using UnityEngine;

namespace prironor.cs
{
	/// <summary>
	/// Editor gizmo drawing through the engine's Gizmos: debug rays in the scene view, in DefaultColor.
	/// </summary>
	public static class CmtGizmos
	{
		public static Color DefaultColor = Color.white;

		public static void DrawRay( Ray ray, float length )
		{
			Gizmos.color = DefaultColor;
			Gizmos.DrawRay( ray.origin, ray.direction * length );
		}
	}
}
