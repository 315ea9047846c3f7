/*
 * Runs a vertically scrolling list of gates in which each visible row is drawn by three stacked
 * panels: children 0–3 form the difficulty page, 4–7 the mission page and 8–11 the item page.
 * Callers size the data with InitSetObjectNum and fill each entry through SetGateInfo1,
 * SetGateInfo2 and the single-field setters. UpdateMenuIdx then copies the entries for the rows
 * starting at the scroll offset into all three panels and shows only the page chosen by _index.
 * UpdateScroll moves a row's three panels together, NextInfo cycles the page, and GetPushBtn turns
 * a pressed row into an entry index.
 */
using UnityEngine;
using elrinex.entity;

//--------------------------------------------------------------------------------
// □ソロプレイ中のゲート画面
//--------------------------------------------------------------------------------
public class CguiIkMnGate : CguiScrollBase
{
	// 行動情報
	private enum eChild
	{
		/// <summary>
		/// Each value is the first child index of a group of cGateNum (4) panels.
		/// </summary>
		diff = 0,		// 難易度パネル組み開始位置
		mission = 4,	// ミッションパネル組み開始位置
		item = 8,		// アイテムパネル組み開始位置
	};

	// 表示用情報
	private struct sGate
	{
		public int gateNum;						// ゲートの枚数
		public bool[] missionFlg;				// ミッション達成状況
		public int stamp;						// スタンプ情報
		public int difficulty;					// 難易度
		public string title;					// タイトル
		public string[] mission;				// ミッション内容
		public int[] item;						// アイテム

		public int gateIdx;						// ゲート番号
		public int limitType;					// 制限タイプ
		public int limitValue;					// 制限値
		public int grade;						// グレード
		public int ap;							// 消費AP
		public string duration;					// 期間
		public bool lockk;						// ロック状態
		public string open1;					// ミッション未クリア時の説明テキスト
		public string open2;					// AP未満での挑戦不可の説明テキスト
	};

	//---------------------------------
	//! メンバ変数
	//---------------------------------
	private const int cGateNum = 4;			// 画面内に表示する情報の数
	private sGate[] _gateInfo;	// 表示用情報リスト
	/// <summary>
	/// Page shown for unlocked rows: 0 difficulty, 1 mission, 2 items. It is reset to 0 by Open and
	/// advanced by NextInfo.
	/// </summary>
	private int _index;
	/// <summary>
	/// Stamp animation position taken from the page being left, so the next page resumes the stamp
	/// from there.
	/// </summary>
	private float _playBackPos;

	//---------------------------------
	//! メンバー関数
	//---------------------------------
	// ゲート情報の表示用スプライトをあたえる
	public void SetBoardSprite(Sprite sp1,Sprite sp2,Sprite sp3,Sprite sp4)
	{
		// Difficulty panels take sp1 and sp4, mission panels sp2 and item panels sp3, covering all
		// twelve panels.
		for (int i = 0; i < cGateNum; i++)
		{
			CguiGtSelectInfo gtObj1 = _childInfo[i].gui as CguiGtSelectInfo;
			CguiGtSelectInfo gtObj2 = _childInfo[cGateNum + i].gui as CguiGtSelectInfo;
			CguiGtSelectInfo gtObj3 = _childInfo[(cGateNum*2) + i].gui as CguiGtSelectInfo;
			gtObj1.SetBoardSprite(sp1,sp4);
			gtObj2.SetBoardSprite(sp2, null);
			gtObj3.SetBoardSprite(sp3,null);
		}
	}
	
	///<summary>
	///子モデルで使う数字スプライトを差し込む
	///</summary>
	public void SetNumSprite( Sprite sp1, Sprite[] sp2)
	{
		for (int i = 0; i < cGateNum; i++)
		{
			CguiGtSelectInfo gtObj1 = _childInfo[i].gui as CguiGtSelectInfo;
			CguiGtSelectInfo gtObj2 = _childInfo[cGateNum + i].gui as CguiGtSelectInfo;
			CguiGtSelectInfo gtObj3 = _childInfo[(cGateNum*2) + i].gui as CguiGtSelectInfo;

			gtObj1.SetNumBoardSprite(sp1);
			gtObj2.SetNumBoardSprite(sp1);
			gtObj3.SetNumBoardSprite(sp1);

			gtObj1.SetNumSprite(sp2);
			gtObj2.SetNumSprite(sp2);
			gtObj3.SetNumSprite(sp2);
		}
	}

	//----------------
	// ● ボタン情報の渡し
	//----------------
	public int GetPushBtn()
	{
		// The menu knows only the four row buttons registered in Begin, so adding the top row's
		// entry index turns a row into a _gateInfo index; e.g. row 2 with entry 5 at the top gives
		// 7.
		int ret = _menuCtrl.GetPushBtn();
		if (ret != -1)
		{
			ret += GetOfsBtnIdx( Offset );
		}
		return ret;
	}

	///<summary>
	///ゲート選択初動（番号）伝達
	///</summary>
	public int GetGateIdx( int idx )
	{
		return _gateInfo[ idx ].gateIdx;
	}

	///<summary>
	///ゲート選択初動（枚数）伝達
	///</summary>
	public bool CheckGateLength( int btn )
	{
		// True only when btn is a valid index, i.e. btn is below the number of entries.
		if( _gateInfo.Length <= btn )
		{
			return false;
		}
		return true;
	}

	//----------------
	//● 影にセットするイベントシステムをあたえる
	//●p_eventSystem : イベントシステム
	//●return ； なし
	//----------------
	public void SetPadEventSystem( prironor.ui.CmtUIEventSystem eventSystem )
	{
		m_pad.SetEventSystem( eventSystem );
	}

	//----------------
	//● 子供の総数セット
	//●param : num 総数
	//----------------
	public override void InitSetObjectNum( int num )
	{
		base.InitSetObjectNum( num );

		// Earlier gate data is discarded and each entry starts zeroed until the setters fill it;
		// the scroll goes back to the top.
		_gateInfo = new sGate[num];
		Offset = 0.0f;
	}

	//----------------
	//● ボタンの有効無効をセットする
	//●p_enabled : 有効か否か
	//----------------
	public void SetScrollEnabled( bool enabled )
	{
		m_pad.SetBtnEnable( enabled );
	}

	///<summary>
	///子モデルの画面を切り替える (0->1->2)
	///</summary>
	public void NextInfo()
	{
		// With m_startScrChildIdx at 0, this is the first-row panel of the page now shown, e.g.
		// child 4 when _index is 1.
		CguiGtSelectInfo childGate = _childInfo[m_startScrChildIdx + _index * cGateNum].gui as CguiGtSelectInfo;
		_playBackPos = childGate.GetStampPos();
		_index++;
		// Wraps after the item page, so pages run 0, 1, 2, 0.
		if(_index == 3)
			_index = 0;
		UpdateMenuIdx();
	}

	///<summary>
	///ゲート情報を入れる1（難易度、番号、スタンプ、ミッション達成状況）
	///</summary>
	public void SetGateInfo1(int idx, int gateIdx,int gateNum, bool[] missionFlg, int stamp,int difficulty)
	{
		_gateInfo[idx].gateNum = gateNum;
		_gateInfo[idx].missionFlg = missionFlg;
		_gateInfo[idx].stamp = stamp;
		_gateInfo[idx].difficulty = difficulty;
		_gateInfo[idx].gateIdx = gateIdx;
	}

	///<summary>
	///ゲート情報を入れる2（タイトル、ミッション説明、獲得予定アイテム、ロック状、ロック解除文字列）
	///</summary>
	public void SetGateInfo2(int idx, string title, string[] mission, int[] item, bool lockk, string open1,string open2)
	{
		_gateInfo[idx].title = title;
		_gateInfo[idx].mission = mission;
		_gateInfo[idx].item = item;
		_gateInfo[idx].lockk = lockk;
		_gateInfo[idx].open1 = open1;
		_gateInfo[idx].open2 = open2;
	}

	///<summary>
	///ゲート情報を入れる4（グレード）
	///</summary>
	public void SetGrade( int idx, int grade)
	{
		_gateInfo[ idx ].grade = grade;
	}
	///<summary>
	///ゲート情報を入れる5（消費AP）
	///</summary>
	public void SetAP( int idx, int ap)
	{
		_gateInfo[ idx ].ap = ap;
	}
	///<summary>
	///ゲート情報を入れる6（期間）
	///</summary>
	public void SetDuration( int idx, string duration )
	{
		_gateInfo[ idx ].duration = duration;
	}

	///<summary>
	///ゲート情報を入れる7（制限情報）
	///</summary>
	public void SetLimit( int idx, int limitType, int limitValue = -1 )
	{
		_gateInfo[ idx ].limitType = limitType;
		_gateInfo[ idx ].limitValue = limitValue;
	}

	public override void Open(float time = 0.0f)
	{
		base.Open(time);
		// Every open starts on the difficulty page.
		_index = 0;
		UpdateMenuIdx();
	}

	public override void Close()
	{
		base.Close();
		// Empties all four item slots of each item panel so no icons from this list stay after
		// closing.
		for(int i = 0; i < cGateNum; i++)
		{
			CguiGtSelectInfo childGate3 = _childInfo[(cGateNum*2) + i].gui as CguiGtSelectInfo;
			for (int j = 0; j < 4; j++)
			{
				childGate3.SetItem(j, null, 0);
			}
		}
	}

	//----------------
	// ● 破棄
	//----------------
	protected override void Term()
	{
	}

	protected override void UpdateScroll(float offset, bool forcin = false)
	{
		bool fApply = false;
		int obj_i;
		int idx = 0;		// 画面情報（行）
		int obj_idx = 0;	// 子供情報
		float fRevY = 0.0f;
		Vector3 pos = Vector3.zero;

		//--------------
		// 現在表示する左上の情報を求める
		//--------------
		idx = GetOfsBtnIdx( offset ) ;
		if( ObjNum != 0 )
		{
			idx %= ObjNum;
		}
		//--------------
		// 表示していない部分はoffsetを補正する
		//--------------
		float wk = GetHeightToIndexInfo( idx );
		// The gap between offset and GetHeightToIndexInfo for the top row shifts all rows
		// together: along y for vertical lists, back along x for horizontal ones.
		fRevY = offset - wk;
		if( m_objScrType == eScrollType.horizontal )
		{
			pos.x -= fRevY;
		}
		else
		{
			pos.y += fRevY;
		}

		//--------------
		// 表示用GUI指定
		//--------------
		for( obj_i = 0 ; (obj_i <= m_endScrChildIdx - m_startScrChildIdx) ; obj_i++ )
		{
			Vector3 tmpPos = pos;
			float fAdd = 0.0f;

			// Visibility is rebuilt only when the top entry changed since the last call or forcin
			// is set; otherwise only positions are updated.
			obj_idx = idx + obj_i;
			if( m_leftEndIdx != idx || forcin )
			{
				// 更新
				fApply = true;

				if( m_scrRepeat == false )
				{
					// Without repeat, a slot past either end hides all three of its panels and
					// keeps its last position.
					if( (obj_idx < 0 || obj_idx >= ObjNum) )
					{
						// 描画対象外
						_childInfo[ obj_i + m_startScrChildIdx ].gui.Hide( true );
						_childInfo[ obj_i + m_startScrChildIdx + cGateNum ].gui.Hide( true );
						_childInfo[ obj_i + m_startScrChildIdx + cGateNum * 2 ].gui.Hide( true );
						continue;
					}
				}

				// 描画対象
				_childInfo[ obj_i + m_startScrChildIdx ].gui.Hide( false );
				_childInfo[ obj_i + m_startScrChildIdx + cGateNum ].gui.Hide( false );
				_childInfo[ obj_i + m_startScrChildIdx + cGateNum * 2 ].gui.Hide( false );
			}

			if( ObjNum == 0 )
			{
				continue;
			}

			float wkObj = GetHeightToIndexInfo( obj_idx );
			// Distance of this entry from the top entry along the scroll axis.
			fAdd = wkObj - wk;
			if( m_objScrType == eScrollType.horizontal )
			{
				tmpPos.x += fAdd;
			}
			else
			{
				tmpPos.y -= fAdd;
			}

			if( obj_idx < 0 || obj_idx >= ObjNum )
			{
				if( obj_idx < 0 )
				{
					// Wraps a negative index from the end: with ObjNum 5, -2 % 5 is -2 in C#, so
					// obj_idx becomes 3.
					obj_idx = ObjNum + obj_idx % ObjNum;
				}
				else if( obj_idx >= ObjNum )
				{
					obj_idx %= ObjNum;
				}
			}

			// Init sets m_duplicateChild to false, so this list takes the else branch, where with
			// one column each slot moves by obj_i times the entry size.
			if( m_duplicateChild ) 
			{
				// 複数列
				if( m_objScrType == eScrollType.vertical )
				{
					tmpPos.x += _objectInfo[ obj_idx ].size.x * (obj_i % m_dispObjColumn);
				}
				else
				{
					tmpPos.y -= _objectInfo[ obj_idx ].size.y * (obj_i % m_dispObjColumn);
				}
			}
			else 
			{
				if( m_objScrType == eScrollType.vertical )
				{
					tmpPos.y += _objectInfo[ obj_idx ].size.y * (obj_i / m_dispObjColumn);
				}
				else
				{
					tmpPos.x -= _objectInfo[ obj_idx ].size.x * (obj_i / m_dispObjColumn);
				}
			}

			// All three panels of a slot get the same position, so whichever page is visible sits
			// in the same place.
			_childInfo[ obj_i + m_startScrChildIdx ].gui.SetPosition( tmpPos );
			_childInfo[ obj_i + m_startScrChildIdx ].gui.UpdateTransform();
			_childInfo[ obj_i + m_startScrChildIdx + cGateNum ].gui.SetPosition( tmpPos );
			_childInfo[ obj_i + m_startScrChildIdx + cGateNum ].gui.UpdateTransform();
			_childInfo[ obj_i + m_startScrChildIdx + cGateNum * 2].gui.SetPosition( tmpPos );
			_childInfo[ obj_i + m_startScrChildIdx + cGateNum * 2].gui.UpdateTransform();
		}

		// Kept so the next call can tell whether the top entry moved.
		m_leftEndIdx = idx;


		if( ObjNum > 0 && fApply )
		{
			UpdateMenuIdx();
		}

		if( m_scrBar != null )
		{
			// A non-positive scroll range disables the bar, which also keeps offset / m_scrollMax
			// from dividing by zero.
			if( m_scrollMax > 0 )
			{
				m_scrBar.SetScrollRate( offset / m_scrollMax, false );
				m_scrBar.SetEnabled( true );
			}
			else
			{
				m_scrBar.SetEnabled( false );
			}
		}
	}

	//----------------
	// ● メニューインデックス更新
	//----------------
	protected override void UpdateMenuIdx()
	{
		int i = 0;
		// Entry of the top row. Rows whose entry index is negative are skipped, and the first row
		// past the end stops the loop.
		int idx = GetOfsBtnIdx( Offset );
		if (_gateInfo == null)
			return;

		for (i = 0; (i < cGateNum); i++)
		{
			int obj_idx = idx + i;
			if (obj_idx >= _gateInfo.Length)
			{
				break;
			}
			// Data goes to children i, i+4 and i+8 while visibility uses i + m_startScrChildIdx;
			// these match because Init sets m_startScrChildIdx to 0.
			CguiGtSelectInfo childGate = _childInfo[i ].gui as CguiGtSelectInfo;
			CguiGtSelectInfo childGate2 = _childInfo[i + cGateNum].gui as CguiGtSelectInfo;
			CguiGtSelectInfo childGate3 = _childInfo[i + (cGateNum * 2)].gui as CguiGtSelectInfo;
			if (obj_idx >= 0)
			{
				childGate.SetGateNumber(_gateInfo[obj_idx].gateNum);
				childGate2.SetGateNumber(_gateInfo[obj_idx].gateNum);
				childGate3.SetGateNumber(_gateInfo[obj_idx].gateNum);
				childGate.SetStamp(_gateInfo[obj_idx].stamp);
				childGate2.SetStamp(_gateInfo[obj_idx].stamp);
				childGate3.SetStamp(_gateInfo[obj_idx].stamp);
				// Stars, title, difficulty, grade, AP and lock go only to the difficulty panel;
				// the mission panel gets the mission flags and texts.
				childGate.SetStar(_gateInfo[obj_idx].missionFlg);

				childGate.SetGateTitle(_gateInfo[obj_idx].title);
				childGate.SetDifficulty(_gateInfo[obj_idx].difficulty);
				childGate.SetGrade( _gateInfo[obj_idx].grade );
				childGate.SetAp( _gateInfo[obj_idx].ap );
				childGate.SetLock(_gateInfo[obj_idx].lockk);

				childGate2.SetIsMission(_gateInfo[obj_idx].missionFlg);
				childGate2.SetMission(_gateInfo[obj_idx].mission);

				// All item slots are cleared first. Only as many slots are then filled
				// as there are items.
				for (int j = 0; j < 4; j++)
				{
					childGate3.SetItem(j, null, 0);
				}
				if(_gateInfo[obj_idx].item != null)
				{
					for(int j = 0; j < _gateInfo[obj_idx].item.Length; j++)
					{
						// Slot j follows list position j. An item with no master data or an icon
						// id of 0 still records its value but shows no sprite.
						ItemMasterData itemMData = Cserver.GetMasterItem(_gateInfo[obj_idx].item[j]);
						if (itemMData != null && itemMData.iconFileId != 0)
						{
							Sprite sp = CresourceManager.Instance.GetAsset((int)itemMData.iconFileId) as Sprite;
							childGate3.SetItem(j, sp, _gateInfo[obj_idx].item[j]);
						}
						else
						{
							childGate3.SetItem(j, null, _gateInfo[obj_idx].item[j]);
						}
					}
				}


				// A locked gate shows only its difficulty panel with the unlock texts and disables
				// its button, whatever _index is.
				if (_gateInfo[obj_idx].lockk)
				{
					_childInfo[i + m_startScrChildIdx].gui.Hide(false);
					_childInfo[i + m_startScrChildIdx].gui.Open(0.0f);
					_childInfo[i + m_startScrChildIdx + cGateNum].gui.Hide(true);
					_childInfo[i + m_startScrChildIdx + cGateNum * 2].gui.Hide(true);
					childGate.SetLockText(_gateInfo[obj_idx].open1, _gateInfo[obj_idx].open2);
					childGate.GetButtonCtrl().SetBtnEnable(false);
				}
				else
				{
					// Opens only the current page's panel and plays its stamp from _playBackPos,
					// the position captured by NextInfo.
					switch(_index)
					{
					case 0:
						_childInfo[i + m_startScrChildIdx].gui.Hide(false);
						_childInfo[i + m_startScrChildIdx].gui.Open(0.0f);
						childGate.PlayStamp( _playBackPos );
						_childInfo[i + m_startScrChildIdx + cGateNum].gui.Hide(true);
						_childInfo[i + m_startScrChildIdx + cGateNum * 2].gui.Hide(true);
						break;
					case 1:
						_childInfo[i + m_startScrChildIdx].gui.Hide(true);
						_childInfo[i + m_startScrChildIdx + cGateNum].gui.Hide(false);
						_childInfo[i + m_startScrChildIdx + cGateNum].gui.Open(0.0f);
						childGate2.PlayStamp( _playBackPos );
						_childInfo[i + m_startScrChildIdx + cGateNum * 2].gui.Hide(true);
						break;
					case 2:
						_childInfo[i + m_startScrChildIdx].gui.Hide(true);
						_childInfo[i + m_startScrChildIdx + cGateNum].gui.Hide(true);
						_childInfo[i + m_startScrChildIdx + cGateNum * 2].gui.Hide(false);
						_childInfo[i + m_startScrChildIdx + cGateNum * 2].gui.Open(0.0f);
						childGate3.PlayStamp( _playBackPos );
						break;
					}
					// The difficulty panel's button is the one registered with the menu, so it is
					// enabled even while another page shows.
					childGate.GetButtonCtrl().SetBtnEnable(true);
				}
			}
		}
	}

	// 初期化
	protected override void Init()
	{
		base.Init();
		// Three rows are shown while four slots (children 0 to 3) take part in the scroll.
		m_objScrType = eScrollType.vertical;	// 上下表示
		m_dispObjColumn = 1;    				// 表示列数
		m_dispObjRow = 3;       				// 表示行数

		m_startScrChildIdx = (int)eChild.diff;	// スクロール対象のGUI情報
		m_endScrChildIdx = (int)eChild.diff + 3;

		m_duplicateChild = false;
		m_objSize = new Vector2( 400, 160 );  	// 一個のObjサイズ
		m_scrStartDragOfsX = 10;
		m_scrStartDragOfsY = 10;
	}

	// 初動
	protected override void Begin()
	{
		base.Begin();
		// Only the four difficulty panels are registered, each under its row number within the
		// view.
		_menuCtrl.InitSetBtnNum( cGateNum );
		for( int i = 0 ; i < cGateNum ; i++ )
		{
			_menuCtrl.SetBtnInfo( i , _childInfo[ i ].gui.GetButtonCtrl() , i );
		}
	}

	protected override void Run()
	{
		base.Run();
	}
}
