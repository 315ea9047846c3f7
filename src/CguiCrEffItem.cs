/*
 * Shows an item effect icon with a countdown to its end time. SetEffEndTime stores the end and, if
 * time remains, asks Run to open the display on the next frame. Run then rebuilds the text every
 * frame in the largest nonzero unit and hides the display once time runs out. Open hides the
 * display when no end time was set or it has already passed.
 */
using System;
using UnityEngine;

/// <summary> アイテム効果表示：CguiCrEffItem </summary>
public class CguiCrEffItem : CguiAe
{
	//============================================================
	//[CguiCrEffItem メンバ定数]

	//フォント
	private enum eFont
	{
		restTime = 0,
	};

	//レイヤー
	private enum eLayer
	{
		item = 0,
	};

	//アイテムの種類
	public enum eItemType
	{
		non = -1,
		mix = 0,
		key,
		can,
		fish,
	}

	//============================================================
	//[CguiCrEffItem メンバ変数]
	private DateTime	_endTime;
	/// <summary>
	/// True from SetEffEndTime until Run sees the time run out; Open hides the display while it is
	/// false.
	/// </summary>
	private bool		_settingFlg;
	/// <summary>
	/// Deferred open request, consumed by the next Run.
	/// </summary>
	private bool		_playOpen;

	//============================================================
	//[CguiCrEffItem メンバ関数]

	//コンストラクタ
	public CguiCrEffItem(){}

	/// <summary>アイテムのスプライト設定</summary>
	public void SetItemSpr( Sprite spr )
	{
		_ae.SetLayerSprite( ConvLayerIdx( (int)eLayer.item ), spr );
	}

	//サイズタイプを設定
	public void SetEffSize( CmenuUtility.eEffSize type )
	{
		Vector3 scale = Vector3.one;

		// small scales x and y to 0.7 and middle to 0.9. big and any other value keep 1, and z
		// always stays 1.
		switch( type )
		{
		case CmenuUtility.eEffSize.small:
			scale.x = 0.7f;
			scale.y = 0.7f;
			break;
		case CmenuUtility.eEffSize.middle:
			scale.x = 0.9f;
			scale.y = 0.9f;
			break;
		case CmenuUtility.eEffSize.big:
			break;
		}

		//サイズを変更
		_ae.SetLayerScale( ConvLayerIdx( (int)eLayer.item ), scale );
	}

	//効果終了時間の設定
	public void SetEffEndTime( DateTime endTime )
	{
		DateTime	nowTime = DateTime.Now;
		TimeSpan	diffTime= endTime - nowTime;

		//表示するかどうか
		if( diffTime.Days > 0 || diffTime.Hours > 0 || diffTime.Minutes > 0 || diffTime.Seconds > 0 )
		{
			// A remaining span counts as positive if any component is. A past end time makes every
			// component zero or negative, so _playOpen is left as it was.
			_playOpen = true;
		}

		// Set even for past times; Run then hides the display on its first pass.
		_settingFlg = true;
		_endTime    = endTime;
	}

	/// <summary>文字列をフォントに設定</summary>
	private void SetText( int fontIdx, string str )
	{
		CfontObject	fontObj = _fontCtrl.GetFontObject( fontIdx );
		if( fontObj != null )
		{
			fontObj.SetText( str );
		}
	}

	//表示
	public override void Open( float time = 0.0f )
	{
		base.Open( time );

		bool		show = false;
		DateTime	nowTime = DateTime.Now;
		TimeSpan	diffTime= _endTime - nowTime;

		//表示するかどうか
		if( diffTime.Days > 0 || diffTime.Hours > 0 || diffTime.Minutes > 0 || diffTime.Seconds > 0 )
		{
			show = true;
		}

		if( !_settingFlg || !show )
		{
			// Hides when nothing was set or the end time has passed, for example an end one second
			// in the past.
			Hide( true );
		}
	}

	//--------------------------------------
	//初期化
	protected override void Init()
	{
		base.Init();

		// Starts unset, so Open hides the display until an end time arrives.
		_settingFlg = false;
		_playOpen   = false;
	}

	//最初の１回目のフレーム実行処理
	protected override void Begin()
	{
		base.Begin();

		//フォント情報設定
		CfontObject	fontObj = _fontCtrl.GetFontObject( (int)eFont.restTime );
		if( fontObj != null )
		{
			fontObj.SetFontSize( 14.0f );
			fontObj.SetAnchor( eFontAnchor.mc );
			fontObj.SetOutline( true );
			fontObj.SetColor( Color.white );
		}
	}

	//動作処理
	protected override void Run()
	{
		base.Run();

		if( _settingFlg )
		{
			//効果時間を減らして表示
			if( _playOpen )
			{
				//開くアニメーション再生
				Open();

				// Cleared after one Open, so each SetEffEndTime opens the display once.
				_playOpen = false;
			}

			DateTime	nowTime = DateTime.Now;
			TimeSpan	diffTime= _endTime - nowTime;

			int			newNum = 0;
			string		restText = Cserver.GetMasterTextText( 359 );

			// Sample spans: 2 days 5 hours shows 2 with entry 299 appended, and 3 hours 40 minutes
			// shows 3 with 298. 12 minutes shows 12 with 297, and 40 seconds also takes the minute
			// branch and shows 0.
			if( diffTime.Days > 0 )
			{
				newNum = diffTime.Days;
				restText += Cserver.GetMasterTextText( 299 );
			}
			else if( diffTime.Hours > 0 )
			{
				newNum = diffTime.Hours;
				restText += Cserver.GetMasterTextText( 298 );
			}
			else if( diffTime.Minutes > 0 || diffTime.Seconds > 0 )		//表示切り替わる時間に1秒足して、切り替わっている時間に隠れないように
			{
				newNum = diffTime.Minutes;
				restText += Cserver.GetMasterTextText( 297 );
			}
			else
			{
				Hide( true );
				_settingFlg = false;
				// Zero or past remaining time hides the display and stops the countdown. The empty
				// format then yields empty text.
				restText = string.Empty;
			}

			// The combined master text is the format string, with newNum as its first argument.
			restText = string.Format( restText, newNum );
			SetText( (int)eFont.restTime, restText );
		}
	}
}
