/*
 * One gate's info panel that cycles among three CguiGtSelectInfo pages: normal, mission and item.
 * Setters forward to the page that owns each value, while SetGateNumber and SetLock go to all
 * three. Open shows only the normal page and resets _index, and NextGateInfo advances _index and
 * shows just that page.
 */
using UnityEngine;

//===========================================
//難易度のスクロールセット
//
//===========================================
public class CguiGtSelect : CguiAe {
	
	private enum eChild {
		normal,
		mission,
		item,
		num
	}
	
	int		_index;	//現在表示している情報のidx
		
	//--------------------------------------------
	
	//難易度設定
	public void SetDifficulty( int val )
	{
		CguiGtSelectInfo child = _childInfo[ (int)eChild.normal ].gui as CguiGtSelectInfo;
		child.SetDifficulty( val );
	}

	//ゲートタイトル設定
	public void SetGateTitle( string str )
	{
		CguiGtSelectInfo child = _childInfo[ (int)eChild.normal ].gui as CguiGtSelectInfo;
		child.SetGateTitle( str );
	}

	//ミッション名設定
	public void SetMission( string[] str )
	{
		CguiGtSelectInfo child = _childInfo[ (int)eChild.mission ].gui as CguiGtSelectInfo;
		child.SetMission( str );
	}
	
	//ゲートNo設定
	public void SetGateNumber( int val )
	{
		//3つ全てにセットしていく
		for( int i = 0; i < (int)eChild.num; i ++ ){
			CguiGtSelectInfo child = _childInfo[ (int)i ].gui as CguiGtSelectInfo;
			child.SetGateNumber( val );
		}
	}

	//獲得できるアイテム設定
	public void SetItem( int[] idx )
	{
		CguiGtSelectInfo child = _childInfo[ (int)eChild.item ].gui as CguiGtSelectInfo;
		child.SetItem( idx );
	}
	
	//バトル成績設定(星数)
	public void SetStar( int val )
	{
		CguiGtSelectInfo child = _childInfo[ (int)eChild.normal ].gui as CguiGtSelectInfo;
		child.SetStar( val );
	}

	//バトル成績設定(ミッション)
	public void SetStar( bool[] val )
	{
		CguiGtSelectInfo child = _childInfo[ (int)eChild.normal ].gui as CguiGtSelectInfo;
		child.SetStar( val );
	}

	//ミッションが有るか
	public void SetIsMission(bool[] isMission)
	{
		CguiGtSelectInfo child = _childInfo[ (int)eChild.mission ].gui as CguiGtSelectInfo;
		child.SetIsMission( isMission );
	}
	
	//ロック
	public void SetLock( bool isLock )
	{
		//全てのロックを行う
		for( int i = 0; i < (int)eChild.num; i ++ ){
			CguiGtSelectInfo child = _childInfo[ (int)i ].gui as CguiGtSelectInfo;
			child.SetLock( isLock );
			// A locked panel has its master colour set to half grey; isLock false leaves the
			// master colour unchanged.
			if( isLock ){
				SetMasterColor( new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
			}
		}
	}
	
	//ゲート情報を表示
	public void	SetGateInfo()
	{
	}
		
	//次へ
	public void	NextGateInfo()
	{
		//インクリメント
		_index ++;
		// _index wraps after item: 0 → 1 → 2 → 0, so from 2 the next call shows the normal page
		// again.
		if( _index > (int)eChild.item )
		{
			_index = 0;
		}
		
		//指示したオブジェクトをOpen
		//他は閉じる
		for( int i = 0; i < (int)eChild.num; i ++ )
		{
			if( i == _index ){
				//開く
				_childInfo[ i ].gui.Hide( false );
				_childInfo[ i ].gui.Open();
				continue;
			}
			
			//閉じる
			_childInfo[ i ].gui.Hide( true );
		}
	}

	public override void Open( float time = 0.0f )
	{
		base.Open( time );
		
		_childInfo[ (int)eChild.mission ].gui.Hide( true );
		_childInfo[ (int)eChild.item ].gui.Hide( true );
		
		//表示用インデックス初期化
		_index = 0;
	}
	
	//-----------------------------------------
	
	protected override void Init()
	{
		base.Init();

		//表示用インデックス初期化
		_index = 0;
	}
	
	protected override void Begin()
	{
		base.Begin();
	}
	
	/// <summary>
	/// Wait, Select and Fix are overridden with empty bodies, so they do nothing for this panel and
	/// their base versions are not called.
	/// </summary>
	public override void Wait()
	{
	}

	//選択時
	public override void Select()
	{
	}
	
	//直前で止める用
	public override void Fix()
	{
	}
	
	protected override void Run()
	{
		base.Run();
	}
}
