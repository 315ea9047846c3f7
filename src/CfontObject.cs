using UnityEngine;

//==============================
// テキストオブジェクト
//==============================
/// <summary>
/// One text of a GUI element: the text, its size and colour. Nothing is drawn.
/// </summary>
public class CfontObject : MonoBehaviour
{
	[SerializeField] private string		_text			= string.Empty;
	[SerializeField] private float		_fontSize		= 32.0f;
	[SerializeField] private Color		_color			= Color.white;

	public void SetText( string text )
	{
		_text = ( text != null ) ? text : string.Empty;
	}

	public string GetText()
	{
		return _text;
	}

	public void SetFontSize( float size )
	{
		_fontSize = size;
	}

	public void SetColor( Color color )
	{
		_color = color;
	}

	public Color GetColor()
	{
		return _color;
	}

	// How the text is laid out and drawn: nothing is drawn, so these have no effect.
	public void SetAnchor( eFontAnchor anchor ) { }
	public void SetLineSpacing( float spacing ) { }
	public void SetAlignByGeometry( bool enable ) { }
	public void SetAlphaReflection( bool enable ) { }
	public void SetRich( bool rich ) { }
	public void SetOutline( bool enable ) { }
	public void SetOutlineColor( Color color ) { }
	public void SetOutlineOffset( Vector2 offset ) { }
	public void SetShadow( bool enable ) { }
	public void SetShadowColor( Color color ) { }
	public void SetShadowOffset( Vector2 offset ) { }

	public void Hide( bool hide )
	{
		gameObject.SetActive( !hide );
	}

	/// <summary>
	/// Width of the widest line: a full-width character takes the font size, any other half of
	/// it; 0 for no text.
	/// </summary>
	public float GetWidth()
	{
		float max = 0.0f;
		float width = 0.0f;
		for ( int i = 0; i < _text.Length; i++ ) {
			char c = _text[i];
			if ( c == '\n' ) {
				width = 0.0f;
				continue;
			}
			width += ( c < 0x100 ) ? _fontSize * 0.5f : _fontSize;
			if ( width > max ) max = width;
		}
		return max;
	}
}
