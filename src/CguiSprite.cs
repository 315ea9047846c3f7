using UnityEngine;

//==============================
// スプライトで描くGUIクラス
//==============================
/// <summary>
/// A GUI element drawn by sprite renderers (_sr, by default those under it), each with its
/// transform (_transform[i], the Ctransform beside _sr[i]).
/// </summary>
public class CguiSprite : CguiObject
{
	[SerializeField] protected SpriteRenderer[]	_sr;
	protected Ctransform[]						_transform;

	protected override void Init()
	{
		base.Init();
		if ( _sr == null || _sr.Length == 0 ) {
			_sr = gameObject.GetComponentsInChildren<SpriteRenderer>();
		}
		_transform = new Ctransform[_sr.Length];
		for ( int i = 0; i < _sr.Length; i++ ) {
			_transform[i] = _sr[i].gameObject.GetComponent<Ctransform>();
		}
	}
}
