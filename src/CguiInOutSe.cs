/*
 * Plays a sound effect while the GUI is open: Open starts the effect chosen by SetSE, Close stops
 * it with a 0.1 s fade, and Term stops any effect still playing.
 */
using UnityEngine;

//==============================
// 開閉SEクラス
//==============================
public class CguiInOutSe : CguiAe
{
	int _se;
	int _layer;

	int _playID;

	//---

	// SE,レイヤー設定
	public void SetSE( int se, int layer )
	{
		_se = se;
		_layer = layer;
	}

	// 開く
	public override void Open( float time = 0 )
	{
		base.Open( time );

		// SE再生
		_playID = CsoundManagerCri.Instance.Play( _se, true, 0, _layer, 0, 5 );
	}

	// 閉じる
	public override void Close()
	{
		base.Close();

		// SE停止
		CsoundManagerCri.Instance.Stop( _playID, 0.1f );
		// -1 marks that nothing is playing, so Term does not stop the sound again.
		_playID = -1;
	}

	protected override void Term()
	{
		base.Term();

		// SE停止
		if ( _playID != -1 ) CsoundManagerCri.Instance.Stop( _playID, 0.1f );
	}

	protected override void Init()
	{
		base.Init();

		// 再生開始してないので
		_playID = -1;
	}
}
