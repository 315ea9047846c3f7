/*
 * Runs a vertical scrolling list of ability entries on CguiScrollBase, using a fixed pool of four
 * entry children for any number of entries. Init copies the abi child slot until there are four
 * and sets up the scroll geometry. SetScrollNum sizes the data array and the scroll count, and
 * SetAbiIcon and SetAbiData fill the array. UpdateAbi copies the entries visible at the current
 * scroll index into the pool, and UpdateMenuIdx and Open both call it so the pool follows
 * scrolling.
 */
using UnityEngine;
using System.Collections.Generic;
using Galvitia;

/// <summary>
/// GUIのスクロール
/// </summary>
public class CguiStgmAbility : CguiScrollBase
{
	//-------------------------------------------------------------
	//	Child
	//-------------------------------------------------------------
	private enum eChild{
		scrollbar,
		abi,

		num
	}


	// リストの表示個数
	private const int	cLIST_ITEM_MAX = 4;

	// フォント
	public enum eFont{
		No,

		num,
	}

	struct sAbi
	{
		public	Sprite		icon;
		public	string		name;
		public	string		data;
	}


	private sAbi[]	_abiList;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CguiStgmAbility()
	{
	}
	
	/// <summary>
	/// 文字列を設定する
	/// </summary>
	/// <param name="font"></param>
	/// <param name="text"></param>
	public void SetText( eFont font, string text)
	{
		CfontObject fObj = _fontCtrl.GetFontObject( (int)font );
		fObj.SetText( text);
	}

	public override void Open( float time=0.0f)	
	{
		base.Open( time);

		// Open resets the scroll to index 0 before updating the scroll state, filling the pool and
		// refreshing the scroll info.
		Offset = GetHeightToIndexInfo( 0);

		UpdateSetInfo();

		// スクロール更新
		UpdateScroll( Offset, true );

		UpdateAbi();

		UpdateScrollInfo();
	}	

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Init()
	{
		// スキル数初期値
		_abiList = new sAbi[0];

		// 追加する数分スキル一覧を追加
		List<sChild> childList = new List<sChild>();

		// posZ is set before the copies are inserted, so every pooled entry carries the same
		// depth.
		_childInfo[ (int)eChild.abi ].posZ = -30f;

		for( int idx=0; idx<_childInfo.Length; ++idx)
		{
			childList.Add( _childInfo[ idx ] );
		}

		// Three more copies are inserted directly after abi. This gives the scrollbar at index 0
		// and four abi slots at indices 1 to 4, and the expanded array is installed before
		// base.Init runs.
		for( int idx=0; idx<cLIST_ITEM_MAX-1; ++idx)
		{
			childList.Insert( (int)eChild.abi+1, _childInfo[ (int)eChild.abi ] );
		}

		SetChildInfoArray( childList.ToArray() );

		base.Init();

		// スクロール設定
		{			
			m_objScrType			= CguiScrollBase.eScrollType.vertical;

			// スキル一覧
			m_initObjPos			= new Vector3( 0f, 0f, 0);
			m_dispObjRow			= cLIST_ITEM_MAX / 2;	// 左右に２個
			m_dispObjColumn			= 1;	// 上下は1個
			m_objSize				= new Vector2(580, 100);

			m_startScrChildIdx		= (int)eChild.abi;								// child配列の最初の場所
			// With abi at 1 and four items, the scroll range covers child indices 1 to 4.
			m_endScrChildIdx		= (int)eChild.abi + cLIST_ITEM_MAX - 1;			// child配列の最後の場所

			m_duplicateChild		= true;

			m_scrStartDragOfsX		= 20;
			m_scrStartDragOfsY		= 20;
		}
	}

	/// <summary>
	/// BtnIdxにあわせて、各値をいじりたい場合
	/// </summary>
	protected override void UpdateMenuIdx()
	{
		UpdateAbi();
	}

	protected override void Begin()
	{
		base.Begin();
		
		// ScrollBar
		{
			CguiScrollBarBase scrollGui = _childInfo[ (int)eChild.scrollbar ].gui as CguiScrollBarBase;
			SetScrollBar( scrollGui );
			scrollGui.SetScrollType(false);
			scrollGui.SetScrollBarSize( 260 );
		}
		
		// ドラッグの透明ボタン設定
		{
			SetScrollPad( GetButtonCtrl() );
		}
	}

	/// <summary>
	/// アイコンを設定する
	/// </summary>
	/// <param name="idx"></param>
	/// <param name="icon"></param>
	public void	SetAbiIcon( int idx, Sprite icon )
	{
		// sAbi is a struct, so the element is copied out, changed and written back. idx must be
		// below the length set by SetScrollNum.
		sAbi info = _abiList[idx];
		info.icon = icon;
		_abiList[idx] = info;
	}

	public void	SetAbiData( int idx, string name, string data )
	{
		sAbi info = _abiList[ idx ];
		info.name = name;
		info.data = data;
		_abiList[idx] = info;
	}

	/// <summary>
	/// スクロール位置に合わせて表示中のスキル情報を更新する
	/// </summary>
	public void	UpdateAbi()
	{
		// Pool slot idx shows entry GetScrIdx() + idx. For example, at scroll index 2 with 5
		// entries, slots 0 to 2 show entries 2 to 4, and slot 3 is left untouched.
		for( int idx=0; idx<cLIST_ITEM_MAX; ++idx )
		{
			// スライド分とリストのカレント番号を合わせる。
			int abiIdx = (idx) + GetScrIdx();;
		
			if( abiIdx < _abiList.Length )
			{
				CguiStgAbility gui = _childInfo[ (int)idx + (int)eChild.abi ].gui as CguiStgAbility;
				gui.SetIcon( _abiList[ abiIdx ].icon );
				gui.SetText( CguiStgAbility.eFont.name, _abiList[ abiIdx ].name);

				string[] split = null;
				if( string.IsNullOrEmpty( _abiList[ abiIdx ].data ) == false)
				{
					// The data is split on new lines with empty pieces dropped. The first two
					// pieces fill summary1 and summary2, and any further pieces are not shown.
					Cstring.SplitCodeNewLine( out split, _abiList[ abiIdx ].data, System.StringSplitOptions.RemoveEmptyEntries );
				}

				if( split != null && split.Length > 0 )
				{
					gui.SetText( CguiStgAbility.eFont.summary1, split[0]);

					if( split.Length > 1 )
					{
						gui.SetText( CguiStgAbility.eFont.summary2, split[1]);
					}
					else
					{
						gui.SetText( CguiStgAbility.eFont.summary2, string.Empty);
					}
				}
				else
				{
					gui.SetText( CguiStgAbility.eFont.summary1, string.Empty);
					gui.SetText( CguiStgAbility.eFont.summary2, string.Empty);
				}

				// 最後の要素はセパレートをオフる
				if( abiIdx != _abiList.Length-1)
					gui.SetSeparate( true );
				else
					gui.SetSeparate( false );
			}
		}
	}

	public void	SetSeparate( int idx, bool flg )
	{
		CguiStgAbility gui = _childInfo[ (int)idx + (int)eChild.abi ].gui as CguiStgAbility;
		gui.SetSeparate( flg );
	}

	public int GetScrIdx()
	{
		return GetOfsBtnIdx( Offset );
	}
	
	public void	PosReset()
	{
		Offset = GetHeightToIndexInfo( 0);
		UpdateSetInfo();
	}

	/// <summary>
	/// Replaces the array with num empty entries and discards any icons and texts set earlier, so
	/// it must run before SetAbiIcon and SetAbiData.
	/// </summary>
	public void	SetScrollNum( int num )
	{
		InitSetObjectNum( num );

		_abiList = new sAbi[ num ];
		for( int idx=0; idx<_abiList.Length; ++idx)
		{
			_abiList[ idx ] = new sAbi();
		}
	}
}
