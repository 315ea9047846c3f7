using UnityEngine;

//==============================
// テキストオブジェクト
//==============================
/// <summary>
/// One text of a GUI element: the text and how it is to look (size, colour, anchor, line
/// spacing, outline, shadow). The values are kept; nothing is drawn.
/// </summary>
public class CfontObject : MonoBehaviour
{
	[SerializeField] private string		_text			= string.Empty;
	[SerializeField] private float		_fontSize		= 32.0f;
	[SerializeField] private Color		_color			= Color.white;
	[SerializeField] private eFontAnchor	_anchor		= eFontAnchor.mc;
	[SerializeField] private float		_lineSpacing	= 1.0f;
	private bool		_alignByGeometry;
	private bool		_alphaReflection;
	private bool		_rich;
	private bool		_outline;
	private Color		_outlineColor	= Color.black;
	private Vector2		_outlineOffset	= Vector2.one;
	private bool		_shadow;
	private Color		_shadowColor	= Color.black;
	private Vector2		_shadowOffset	= Vector2.one;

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

	public void SetAnchor( eFontAnchor anchor )
	{
		_anchor = anchor;
	}

	public void SetLineSpacing( float spacing )
	{
		_lineSpacing = spacing;
	}

	public void SetAlignByGeometry( bool enable )
	{
		_alignByGeometry = enable;
	}

	// 親の透明度を反映するか
	public void SetAlphaReflection( bool enable )
	{
		_alphaReflection = enable;
	}

	public void SetRich( bool rich )
	{
		_rich = rich;
	}

	public void SetOutline( bool enable )
	{
		_outline = enable;
	}

	public void SetOutlineColor( Color color )
	{
		_outlineColor = color;
	}

	public void SetOutlineOffset( Vector2 offset )
	{
		_outlineOffset = offset;
	}

	public void SetShadow( bool enable )
	{
		_shadow = enable;
	}

	public void SetShadowColor( Color color )
	{
		_shadowColor = color;
	}

	public void SetShadowOffset( Vector2 offset )
	{
		_shadowOffset = offset;
	}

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
