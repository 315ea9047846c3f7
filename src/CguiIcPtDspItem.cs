/*
 * Shows three item buttons, keeping each one's count and check mark in arrays that Init allocates.
 * Indices 0–2 map to children in reverse through GetItemClass; Begin registers menu ids in index
 * order, and Open reapplies the stored marks.
 */
using UnityEngine;

//漁場 パーツ アイテム表示
public class CguiIcPtDspItem : CguiAe
{
	private int[]	_num;

	private bool[]	_mark;

	private enum eChild
	{
		beginItem = 0,

		item01 = beginItem,
		item02,
		item03,

		endItem,

		itemNum = endItem - beginItem,

		num = itemNum
	};
	
	//コンストラクタ
	public CguiIcPtDspItem()
	{
	}

	public int GetItemNum( int index )
	{
		//無効なインデックスなら倒してあげる
		if( index < 0 || index >= _num.Length )
		{
			return 0;
		}

		return _num[index];
	}

	public	void	SetItem( int index, Sprite spr, int itemID )
	{
		if( index < 0 || index >= (int)eChild.itemNum )
		{
			return;
		}

		CguiIsBtnItem getGui = GetItemClass( index );

		getGui.SetItem( spr, itemID );
	}

	public	void	SetItemNum( int index, int num )
	{
		if( index < 0 || index >= (int)eChild.itemNum )
		{
			return;
		}

		CguiIsBtnItem getGui = GetItemClass( index );

		bool forceNonDisp = false;

		// A count of 0 is stored and sent as -1 with display forced off, so GetItemNum returns -1
		// for that slot.
		if( num == 0 )
		{
			num = -1;
			forceNonDisp = true;
		}

		getGui.SetNum( num, forceNonDisp );

		_num[index] = num;
	}

	public	void	SetMark( int index, bool mark )
	{
		if( index < 0 || index >= (int)eChild.itemNum )
		{
			return;
		}
		
		_mark[index] = mark;
		
		CguiIsBtnItem getGui = GetItemClass( index );

		getGui.CheckAnim( mark );
		getGui.SetCheck( mark );
	}

	CguiIsBtnItem	GetItemClass( int index )
	{
		if( index < 0 || index >= (int)eChild.itemNum )
		{
			return null;
		}

		// Index 0 maps to child 2 and index 2 to child 0.
		return _childInfo[( (int)eChild.itemNum - 1 ) - index].gui as CguiIsBtnItem;
	}

	//開ける
	public override void Open(float time = 0)
	{
		base.Open ( time );

		//チェックと表示現状同期
		for( int i=0; i<(int)eChild.itemNum; i++ )
		{
			CguiIsBtnItem	getGui = GetItemClass( i );

			getGui.CheckAnim( _mark[i] );
			getGui.SetCheck( _mark[i] );
		}
	}

	//初期化クラス
	protected override void Init()
	{
		base.Init();

		_mark = new bool[(int)eChild.itemNum];
		_num = new int[(int)eChild.itemNum];
	}
	
	//開始時初期化
	protected override void Begin()
	{
		base.Begin();

		_menuCtrl.InitSetBtnNum( (int)eChild.itemNum );

		for( int i = 0; i < (int)eChild.itemNum; i++ )
		{
			CguiIsBtnItem	item = GetItemClass( i );

			item.SetOrderNum( -1 );

			// Menu id i stands for index i, not child i.
			_menuCtrl.SetBtnInfo( i, item.GetButtonCtrl(), i );
			
		}
	}
}
