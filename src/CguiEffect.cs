/*
 * On Init, replaces each referenced effect with its own instance parented under this object, and
 * sets the object to hide when it ends.
 */
using UnityEngine;

//==============================
// エフェクトクラス
//==============================
public class CguiEffect : CguiObject
{
	[SerializeField]
		GameObject[] _effect = null;

	//--------

	protected override void Init()
	{
		base.Init();

		// エフェクトをコピー
		if ( _effect != null )
		{
			// Instantiate appends "(Clone)" to names, so each copy gets its source's name back;
			// passing false keeps its local transform under the new parent.
			for ( int i = 0; i < _effect.Length; i++ )
			{
				// 前の名前を取得
				var name = _effect[i].name;

				// コピー
				_effect[i] = GameObject.Instantiate( _effect[i] );

				// 前の名前に戻す
				_effect[i].name = name;

				// 親を設定
				_effect[i].transform.SetParent( gameObject.transform, false );
			}
		}
	}

	protected override void Begin()
	{
		base.Begin();

		// 終了時は非表示にする
		SetHideOnEnd( true );
	}
}
