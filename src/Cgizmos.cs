using UnityEngine;

/// <summary>
/// Editor gizmo drawing (a button's hit area in the scene view); the colour is kept, nothing is
/// drawn.
/// </summary>
public static class Cgizmos
{
	private static Color _color = Color.white;

	public static void SetColor( Color color )
	{
		_color = color;
	}

	public static void DrawRectTransform( RectTransform rectTransform )
	{
	}
}
