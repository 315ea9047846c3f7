using UnityEngine;

/// <summary>
/// Editor gizmo drawing through the engine's Gizmos: a button's hit area in the scene view.
/// </summary>
public static class Cgizmos
{
	public static void SetColor( Color color )
	{
		Gizmos.color = color;
	}

	// The outline of the rectangle, corner to corner.
	public static void DrawRectTransform( RectTransform rectTransform )
	{
		Vector3[] corners = new Vector3[4];
		rectTransform.GetWorldCorners( corners );
		for ( int i = 0; i < corners.Length; i++ ) {
			Gizmos.DrawLine( corners[i], corners[( i + 1 ) % corners.Length] );
		}
	}
}
