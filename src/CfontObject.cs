using UnityEngine;
using UnityEngine.UI;

//==============================
// テキストオブジェクト
//==============================
/// <summary>
/// One text of a GUI element, on the engine's text component of its object (made when missing):
/// the text, its size, colour, anchor and line spacing, with an outline and a shadow.
/// </summary>
public class CfontObject : MonoBehaviour
{
	[SerializeField] private Text		_label;
	[SerializeField] private Outline	_outline;
	[SerializeField] private Shadow		_shadow;

	private Text Label()
	{
		if ( _label == null ) {
			_label = GetComponent<Text>();
			if ( _label == null ) _label = gameObject.AddComponent<Text>();
		}
		return _label;
	}

	// The outline and the shadow are effects of their own, added switched off at their first use.
	private Outline OutlineEffect()
	{
		if ( _outline == null ) {
			_outline = gameObject.AddComponent<Outline>();
			_outline.enabled = false;
		}
		return _outline;
	}

	private Shadow ShadowEffect()
	{
		if ( _shadow == null ) {
			_shadow = gameObject.AddComponent<Shadow>();
			_shadow.enabled = false;
		}
		return _shadow;
	}

	public void SetText( string text )
	{
		Label().text = ( text != null ) ? text : string.Empty;
	}

	public string GetText()
	{
		return Label().text;
	}

	public void SetFontSize( float size )
	{
		Label().fontSize = Mathf.RoundToInt( size );
	}

	public void SetColor( Color color )
	{
		Label().color = color;
	}

	public Color GetColor()
	{
		return Label().color;
	}

	// How the text is laid out and drawn. eFontAnchor lists the nine places of TextAnchor in its order.
	public void SetAnchor( eFontAnchor anchor ) { Label().alignment = (TextAnchor)anchor; }
	public void SetLineSpacing( float spacing ) { Label().lineSpacing = spacing; }
	public void SetAlignByGeometry( bool enable ) { Label().alignByGeometry = enable; }
	public void SetRich( bool rich ) { Label().supportRichText = rich; }
	public void SetOutline( bool enable ) { OutlineEffect().enabled = enable; }
	public void SetOutlineColor( Color color ) { OutlineEffect().effectColor = color; }
	public void SetOutlineOffset( Vector2 offset ) { OutlineEffect().effectDistance = offset; }
	public void SetShadow( bool enable ) { ShadowEffect().enabled = enable; }
	public void SetShadowColor( Color color ) { ShadowEffect().effectColor = color; }
	public void SetShadowOffset( Vector2 offset ) { ShadowEffect().effectDistance = offset; }

	// The text takes the alpha of the groups above it.
	public void SetAlphaReflection( bool enable )
	{
		CanvasGroup group = GetComponent<CanvasGroup>();
		if ( group == null ) group = gameObject.AddComponent<CanvasGroup>();
		group.ignoreParentGroups = !enable;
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
		string text = Label().text;
		float size = Label().fontSize;
		float max = 0.0f;
		float width = 0.0f;
		for ( int i = 0; i < text.Length; i++ ) {
			char c = text[i];
			if ( c == '\n' ) {
				width = 0.0f;
				continue;
			}
			width += ( c < 0x100 ) ? size * 0.5f : size;
			if ( width > max ) max = width;
		}
		return max;
	}
}
