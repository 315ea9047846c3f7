using UnityEngine;


// ============================================================CLASS
/// <summary>
/// CguiGaBg.cs
/// </summary>

public class CguiGaBg : CguiAe
{
// CONST & STRUCT --------------------------------------


// MEMBER VARIABLE -----------------------------------


// STATIC FUNCTION ----------------------------------


// MEMBER FUNCTION -----------------------------------


	// 色指定
	public void  SetColor( Color color )
	{
		// Every child must be a CguiChangeSprite, and only its layer 0 is tinted.
		for( int i = 0; i < _childInfo.Length; i++ ) {
			CguiChangeSprite	childChange = _childInfo[i].gui as CguiChangeSprite;
			childChange.SetLayerColor( 0, color );
		}
	}
}
