/*----------------------------------------------------------*/
/*! @file		CguiLoAll.cs
	@brief		ロードワールド　クラス
	@date		2015/01/22
*/
/*----------------------------------------------------------*/
using UnityEngine;

/// <summary> ロードワールドを表すクラス
/// </summary>
public class CguiLoAll : CguiAe
{
	//	子供GUIのタグ
	enum eChild
	{
		/// <summary>
		/// These values index _childInfo: the text sprite holder and the ship.
		/// </summary>
		txt = 0,			//	テキスト
		ship,				//	船
	};

	//	テキストの画像タイプ
	public enum eSprite{
		ikesu = 0,	// 行け
		load,		// ロード
		setting,	// 設定
		download,	// ダウンロード中
	};
	/// <summary>
	/// _time is the elapsed time of the current pass, and _end is its random length of 1.8 to 2.0.
	/// </summary>
	private float	_time;
	private float	_end;
	private int		_count;
	private Vector3	_dest;
	private Vector3	_pos;
	/// <summary>
	/// Chosen once in Init as 0 or 1, because the integer Random.Range excludes its upper bound; 1
	/// animates the ship, and 0 parks it at (180, -395).
	/// </summary>
	private int		_tmp;
	private const float cWidth	= 640.0f;
	private const float cMinX	= 140.0f;
	private const float cMaxX	= 140.0f;
	private const float cOfsY	= 250.0f;

	/// <summary> テキストの画像を変化させる
	/// </summary>
	/// <param name="sp"> </param>
	public void SetSprite( eSprite sp )
	{
		CguiChangeSprite child = _childInfo[ (int)eChild.txt ].gui as CguiChangeSprite;

		child.SetSprite( 0, (int)sp );
	}

	/// <summary> 初期化
	/// </summary>
	/// <param name="time"> </param>
	public override void Open( float time = 0.0f ) 
	{
		base.Open( time );

		SetStartPos();
	}
	private void SetStartPos()
	{
		_time	= 0.0f;

		if ( _tmp == 1 ) {
			_end = Random.Range( 1.8f, 2.0f );

			// This uses the _dest.x left by the previous pass, since the line below assigns the
			// new value only afterwards.
			_pos.x = Clerp.Lerp( _time, _end ) * _dest.x + 320.0f + cMinX;

			// cMinX and cMaxX are equal, so the range is fixed at -140 and the destination is -140
			// - 640 - 140 = -920.
			_dest.x = ( Random.Range( -cMinX, -cMaxX ) - cWidth - cMinX );

			// _count 0, 1 and 2 give the lanes -250, 0 and 250.
			_pos.y = -cOfsY + ( _count * cOfsY );
			_dest.y = _pos.y;
		}
		else {
			_pos.x = 180.0f;
			_pos.y = -395.0f;
		}

		_childInfo[ (int)eChild.ship ].gui.SetPositionXY( _pos );
		_childInfo[ (int)eChild.ship ].gui.UpdateTransform();

		// _count cycles 0, 1, 2 and then back to 0.
		_count++;
		if ( _count == 3 ) {
			_count = 0;
		}
	}

	/// <summary> 初期化
	/// </summary>
	protected	override void	Init()
	{
		base.Init();

		_pos 	= Vector3.zero;

		_count 	= 0;
		
		_tmp = Random.Range(0, 2 );
	}

	/// <summary> 動かす
	/// </summary>
	protected	override void	Run()
	{
		base.Run();

		if ( _tmp == 1 ) {
			// The position is recomputed from _time on every frame; once _time passes _end,
			// SetStartPos resets the timer and moves the ship to the next lane.
			_pos.x = ( Clerp.Lerp( _time, _end ) * _dest.x + 320.0f + cMinX );

			_pos.y = ( ( Clerp.LerpAdd( _time, _end ) * 0.5f + Clerp.Lerp( _time, _end ) * 0.5f ) ) * cOfsY + _dest.y;

			_childInfo[ (int)eChild.ship ].gui.SetPositionXY( _pos );
			_time += Ctime.GetUpdate();
			if ( _time > _end ) {
				SetStartPos();
			}
		}

	}
}
