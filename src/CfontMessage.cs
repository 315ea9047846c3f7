using UnityEngine;

//==============================
// メッセージ送り
//==============================
/// <summary>
/// Types a message into a text object one character per interval (milliseconds, 0 = all at
/// once) after Play; Skip shows the rest at once.
/// </summary>
public class CfontMessage : MonoBehaviour
{
	private CfontObject		_font;
	private string			_text		= string.Empty;
	private int				_intervalMS;
	private float			_time;
	private int				_count;
	private bool			_play;

	public void SetFontObject( CfontObject font )
	{
		_font = font;
	}

	public CfontObject GetFontObject()
	{
		return _font;
	}

	public void SetText( string text )
	{
		_text = ( text != null ) ? text : string.Empty;
		_count = 0;
		_play = false;
	}

	public void SetIntervalMS( int intervalMS )
	{
		_intervalMS = intervalMS;
	}

	public void Play()
	{
		_time = 0.0f;
		_count = 0;
		_play = true;
		UpdateText();
	}

	public void Skip()
	{
		_count = _text.Length;
		UpdateText();
	}

	public bool IsEnd()
	{
		return ( _count >= _text.Length );
	}

	private void UpdateText()
	{
		if ( _intervalMS <= 0 ) _count = _text.Length;
		if ( _font != null ) _font.SetText( _text.Substring( 0, _count ) );
	}

	void Update()
	{
		if ( !_play || IsEnd() ) return;
		_time += Ctime.GetUpdate();
		if ( _intervalMS > 0 ) {
			_count = Mathf.Min( _text.Length, (int)( _time * 1000.0f / _intervalMS ) );
		}
		UpdateText();
	}
}
