using UnityEngine;

/// <summary>
/// Editor gizmo drawing (a button's hit area in the scene view); nothing is drawn.
/// </summary>
public static class Cgizmos
{
	public static void SetColor( Color color )
	{
	}

	public static void DrawRectTransform( RectTransform rectTransform )
	{
	}
}
